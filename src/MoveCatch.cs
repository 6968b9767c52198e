using UnityEngine;
public class MoveCatch : MonoBehaviour {
	[HideInInspector]
	public MoveControl MainRole;
	Vector3 currentVelocity = Vector3.zero;
	// Use this for initialization
	void Start () {
	}
	public  void DoLogic(float  smoothTime  ){
		MapControl  mapCtrl1 = MainRole. m_curMapCtrl;
		if(mapCtrl1 == null ) return ;
		Vector3  v = Vector3.zero;
		if(mapCtrl1.mapType  != MapType.Brigde ){

			Vector3 v1 =mapCtrl1.FirstFloor.localPosition+ new Vector3(0,41.5f,0);
			Vector3 v2 =mapCtrl1.EndFloor.localPosition+ new Vector3(0,41.5f,0);

			// Slope of the line between the first and end floors; if both floors share the same x
			// the divisor is zero.
			float   kk   =   (v1.y - v2.y)/(v1.x - v2.x);
			float   jh  = MainRole. JumpHighPosition;
		
			// The jump height is clamped to at least the first floor's height, so the target x
			// never falls before the first floor.
			float  yy = mapCtrl1.transform.localPosition.y + v1.y;
			if(jh <yy){
				jh = yy;
			}
			// Solves the floor line for x at the jump height, e.g. slope 2, height 100 above yy
			// and v1.x 50 gives x 100.
			float   xx = (jh - yy)/kk + v1.x;
			v = new Vector3(  xx- MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  , MainRole. JumpHighPosition + MapConfig.CameraCatchY, 0);
		}else{

			// On a bridge, within about one row of the map's base the camera holds on the first
			// floor; more than nine rows above, it holds on the end floor.
			if( Mathf.Abs(MainRole.transform.localPosition.y - mapCtrl1.transform.localPosition.y)  <MapConfig.CellSpaceY  *1.1f    ){
				Vector3 v1 =mapCtrl1.FirstFloor.localPosition+ new Vector3(0,41.5f,0);
				v = new Vector3(  v1.x- MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  , MainRole. JumpHighPosition + MapConfig.CameraCatchY, 0);

			}else if( Mathf.Abs(MainRole.transform.localPosition.y - mapCtrl1.transform.localPosition.y)  > MapConfig.CellSpaceY *9     ){
				Vector3 v2 =mapCtrl1.EndFloor.localPosition+ new Vector3(0,41.5f,0);
				v = new Vector3(  v2.x- MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  , MainRole.JumpHighPosition + MapConfig.CameraCatchY, 0);
			}else{
			// -1 when the path runs toward larger x, 1 when it runs toward smaller x.
			int  dirType  = mapCtrl1.FirstFloor.localPosition.x < mapCtrl1.EndFloor.localPosition.x ? -1 :  1;
			float   lx = MainRole.transform.localPosition.x -  mapCtrl1.transform.localPosition.x  ;
		
					if(dirType == -1){
						if(lx  < mapCtrl1.FirstFloor.localPosition.x +  mapCtrl1.FirstFloor.sizeDelta.x*0.2f){
							v = new Vector3( mapCtrl1.FirstFloor.localPosition.x - MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  ,MainRole.JumpHighPosition+ MapConfig.CameraCatchY, 0);
						goto  JumpF;
						}
				
					}
					if(dirType == 1){
						if(lx  > mapCtrl1.FirstFloor.localPosition.x -  mapCtrl1.FirstFloor.sizeDelta.x*0.2f){
							v = new Vector3( mapCtrl1.FirstFloor.localPosition.x - MapConfig.WinSizeX*0.5f + mapCtrl1.transform.localPosition.x  ,MainRole.JumpHighPosition+ MapConfig.CameraCatchY, 0);
						goto  JumpF;
						}
				
					}
			// Between the ends the camera follows the player, offset by 30% of the screen width
			// along the move direction.
			v = new Vector3( lx + mapCtrl1.transform.localPosition.x   - MapConfig.WinSizeX*( 0.5f - MainRole. m_moveXDir  *0.3f )   ,MainRole.JumpHighPosition+ MapConfig.CameraCatchY, 0);
			}
		}

		JumpF:

		if(mapCtrl1.mapType  == MapType.Forks ){

			// On a fork, near the base row the camera centres on the first floor's outer edge,
			// overriding the value above.
			if(Mathf.Abs( MainRole.JumpHighPosition   - mapCtrl1.transform.localPosition.y) < MapConfig.CellSpaceY*1.2f){
				int  dirType  = mapCtrl1.FirstFloor.localPosition.x < mapCtrl1.EndFloor.localPosition.x ? -1 :  1;
		
				float aa = (mapCtrl1.FirstFloor.localPosition.x+  dirType*mapCtrl1.FirstFloor.sizeDelta.x*0.5f);
				v.x  = mapCtrl1.transform.localPosition.x + aa - MapConfig.WinSizeX*0.5f;

			}

		}
		// SmoothDamp keeps its velocity between calls, so calls should come once per frame with a
		// steady smoothTime.
		if(transform.localPosition != v){
			Vector3 vr =	Vector3 .SmoothDamp(this.transform.localPosition, v, ref currentVelocity, smoothTime);
			transform.localPosition = vr;
		}
	}
}
