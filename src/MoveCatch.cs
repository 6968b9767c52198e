/*
 * Smoothly moves this transform toward a target computed from MainRole's current map controller.
 * DoLogic picks the target x by map type: along the first-to-end floor line on ordinary maps, or
 * by the role's height above the map on bridges. On fork maps it then overrides x near the first
 * floor. The target y is always the role's jump height plus CameraCatchY.
 */
using UnityEngine;
public class MoveCatch : MonoBehaviour {
	[HideInInspector]
	public MoveControl MainRole;
	/// <summary>
	/// Kept between calls so SmoothDamp eases from its previous speed instead of starting from
	/// rest.
	/// </summary>
	Vector3 currentVelocity = Vector3.zero;
	// Use this for initialization
	void Start () {
	}
	public  void DoLogic(float  smoothTime  ){
		MapControl  mapCtrl1 = MainRole. m_curMapCtrl;
		if(mapCtrl1 == null ) return ;
		Vector3  cameraPos = Vector3.zero;
		if(mapCtrl1.mapType  != MapType.Brigde ){

			Vector3 firstPos =mapCtrl1.FirstFloor.localPosition+ new Vector3(0,41.5f,0);
			Vector3 endPos =mapCtrl1.EndFloor.localPosition+ new Vector3(0,41.5f,0);

			float   slope   =   (firstPos.y - endPos.y)/(firstPos.x - endPos.x);
			float   reachedY  = MainRole. JumpHighPosition;
		
			float  firstFloorY = mapCtrl1.transform.localPosition.y + firstPos.y;
			// Clamping to the first floor's height makes the earliest solved x exactly firstPos.x.
			if(reachedY <firstFloorY){
				reachedY = firstFloorY;
			}
			// Solves the floor line for x at the jump height, e.g. slope 2, height 100 above firstFloorY
			// and firstPos.x 50 gives x 100.
			float   lineX = (reachedY - firstFloorY)/slope + firstPos.x;
			cameraPos = new Vector3(  lineX- MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  , MainRole. JumpHighPosition + MapConfig.CameraCatchY, 0);
		}else{

			// Within 1.1 cell heights of the map the target is the first floor, beyond 9 cells it
			// is the end floor, and in between it follows the role.
			if( Mathf.Abs(MainRole.transform.localPosition.y - mapCtrl1.transform.localPosition.y)  <MapConfig.CellSpaceY  *1.1f    ){
				Vector3 firstPos =mapCtrl1.FirstFloor.localPosition+ new Vector3(0,41.5f,0);
				cameraPos = new Vector3(  firstPos.x- MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  , MainRole. JumpHighPosition + MapConfig.CameraCatchY, 0);

			}else if( Mathf.Abs(MainRole.transform.localPosition.y - mapCtrl1.transform.localPosition.y)  > MapConfig.CellSpaceY *9     ){
				Vector3 endPos =mapCtrl1.EndFloor.localPosition+ new Vector3(0,41.5f,0);
				cameraPos = new Vector3(  endPos.x- MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  , MainRole.JumpHighPosition + MapConfig.CameraCatchY, 0);
			}else{
			// dirType is -1 when the end floor lies at larger x. While roleX hasn't passed 20% of
			// the first floor's width beyond its x, the target stays on the first floor and the
			// follow case is skipped.
			int  dirType  = mapCtrl1.FirstFloor.localPosition.x < mapCtrl1.EndFloor.localPosition.x ? -1 :  1;
			float   roleX = MainRole.transform.localPosition.x -  mapCtrl1.transform.localPosition.x  ;
		
					if(dirType == -1){
						if(roleX  < mapCtrl1.FirstFloor.localPosition.x +  mapCtrl1.FirstFloor.sizeDelta.x*0.2f){
							cameraPos = new Vector3( mapCtrl1.FirstFloor.localPosition.x - MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  ,MainRole.JumpHighPosition+ MapConfig.CameraCatchY, 0);
						goto  JumpF;
						}
				
					}
					if(dirType == 1){
						if(roleX  > mapCtrl1.FirstFloor.localPosition.x -  mapCtrl1.FirstFloor.sizeDelta.x*0.2f){
							cameraPos = new Vector3( mapCtrl1.FirstFloor.localPosition.x - MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  ,MainRole.JumpHighPosition+ MapConfig.CameraCatchY, 0);
						goto  JumpF;
						}
				
					}
			// With WinSizeX 640, m_moveXDir 1 subtracts 128 and -1 subtracts 512, instead of the
			// centered 320.
			cameraPos = new Vector3( roleX + mapCtrl1.transform.localPosition.x   - MapConfig.WinSizeX*( 0.5f - MainRole. m_moveXDir  *0.3f )   ,MainRole.JumpHighPosition+ MapConfig.CameraCatchY, 0);
			}
		}

		JumpF:

		if(mapCtrl1.mapType  == MapType.Forks ){

			// Near the map's height, x is set from the first floor's x shifted half its width away
			// from the end floor, overriding every branch above.
			if(Mathf.Abs( MainRole.JumpHighPosition   - mapCtrl1.transform.localPosition.y) < MapConfig.CellSpaceY*1.2f){
				int  dirType  = mapCtrl1.FirstFloor.localPosition.x < mapCtrl1.EndFloor.localPosition.x ? -1 :  1;
		
				float edgeX = (mapCtrl1.FirstFloor.localPosition.x+  dirType*mapCtrl1.FirstFloor.sizeDelta.x*0.5f);
				cameraPos.x  = mapCtrl1.transform.localPosition.x + edgeX - MapConfig.WinSizeX*0.5f;

			}

		}
		if(transform.localPosition != cameraPos){
			transform.localPosition = Vector3 .SmoothDamp(this.transform.localPosition, cameraPos, ref currentVelocity, smoothTime);
		}
	}
}
