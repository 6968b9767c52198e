/*
 * Loops objectTran along a curve sampled through the start, center and end positions.
 * StartPathMove builds bezierList once. DoObjectTranMove then tweens to the indexed point in 0.01
 * s and, on completion, advances the shared bezierIndex and calls itself, so the chain never
 * stops.
 */
using UnityEngine;
using DG.Tweening;

public class GameItemAction : MonoBehaviour {

	public RectTransform startPosTran,endPosTran,centerPosTran;
	public Transform objectTran;
	public Transform tparent;

	Vector3[] bezierList;
	int bezierIndex;

	// Use this for initialization
	void Start () {
		StartPathMove();
	}

	void StartPathMove(){
	Vector3[] anchors = new Vector3[3];
	
	anchors[0] = startPosTran.localPosition;
	anchors[1] = centerPosTran.localPosition;
	anchors[2] = endPosTran.localPosition;

	Vector3[] controlPoints = Bezier.controlPointGenerator(anchors);
	bezierList = Bezier.parameterizeCPs(controlPoints, 100, 0.1f);
		DoObjectTranMove();
	}
	void DoObjectTranMove(){
	objectTran.DOLocalMove(bezierList[bezierIndex], 0.01f).OnComplete(delegate() {
				bezierIndex ++ ;
				// Restarts at point 0 past the list end, or at a point whose x leaves the
				// start-to-end x range.
				if(   bezierIndex >= bezierList.Length || (bezierList[bezierIndex].x > endPosTran.localPosition.x || bezierList[bezierIndex].x < startPosTran.localPosition.x)  ){
					bezierIndex = 0;
				}
				DoObjectTranMove();
		});
	}

	void StepToNextPoint(){
		bezierIndex ++ ;
				if(   bezierIndex >= bezierList.Length || (bezierList[bezierIndex].x > endPosTran.localPosition.x || bezierList[bezierIndex].x < startPosTran.localPosition.x)  ){
					bezierIndex = 0;
				}
		DoObjectTranMove();
	}
}
