/*
 * Fires bullets along a curved iTween path from just below the active camera toward a target
 * point. It also spawns thunderbolt effects at a point. Every spawned object is parented under
 * this Battery and put on the active camera's layer, which lets DestroyAllBullet clear them all by
 * walking the children.
 */
namespace jp.co.Fentatro.CQCommon.Game {
	using UnityEngine;
	using jp.co.Fentatro.CQCommon.Common;
	public class Battery : MonoBehaviour {
		[SerializeField]
		private GameObject bullet;
		[SerializeField]
		private GameObject thunderBolt;

		[SerializeField]
		private float centerPosY = 0.2f;
		[SerializeField]
		private float arrivalTime = 2f;
		public void Fire( Vector3 target ) {
			GameObject
				camera = SingletonMonoBehaviour<CameraChanger>.Instance.getCurrentCamera().gameObject;
			GameObject
				b = Instantiate( bullet );
			b.transform.position = camera.transform.position + Vector3.down * 5;
			// Because worldPositionStays is false, the position written just above is kept as the
			// local offset under this Battery.
			b.transform.SetParent( transform, false );
			b.layer = camera.layer;
			// The arc's middle point is the midpoint of camera and target, raised by one fifteenth
			// of their distance. For example, with the camera at (0,10,0) and the target at
			// (0,0,30), the midpoint is (0,5,15) and the distance is about 31.6. That raises y by
			// about 2.1, to roughly 7.1.
			Vector3 betweenVec = (( camera.transform.position + target ) / 2);
			betweenVec.y += Vector3.Distance( camera.transform.position, target ) / 15;
			Vector3[] path = new Vector3[]{
				b.transform.position,
				betweenVec,
				target+Vector3.down*5
			};

			iTween.MoveTo( b, iTween.Hash(  "path",path, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad ) );
			Move();
		}

		protected void Move() {
			
		
		}

		public void ThunderBolt( Vector3 target ) {
			GameObject 
				thunder = Instantiate( thunderBolt );
			thunder.transform.position = target;
			thunder.transform.SetParent( transform );
			thunder.layer = SingletonMonoBehaviour<CameraChanger>.Instance.getCurrentCamera().gameObject.layer;
		}

		public void DestroyAllBullet() {
			for( int i = 0; i < transform.childCount; i++ ) {
				// Unity's Destroy takes effect after the frame, so childCount stays fixed while
				// this loop runs.
				Destroy( transform.GetChild( i ).gameObject );
			}
		}
	}
}
