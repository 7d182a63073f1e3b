/*
 * Detonates a bullet when it touches the object named Floor. It spawns an explosion under the
 * parent Battery, keeping its world position and the bullet's layer. It then calls HitAction on
 * the TargetController above every collider tagged Target within ExplosionRadius, and destroys the
 * bullet. A target with several tagged colliders in range is hit once per collider.
 */
namespace jp.co.Fentatro.CQCommon.Game {
	using UnityEngine;
	using Common;

	public class Bullet : MonoBehaviour {
		
		[SerializeField]
		private GameObject
			Explosion;
		
		public float
			ExplosionRadius = 10;
		
		private static string
			TargetTag = "Target";

		private void OnTriggerEnter( Collider obj ) {

			if( obj.name != "Floor" )
				return;
			GameObject
				EsplosionObj = Instantiate( Explosion );
			EsplosionObj.transform.position = transform.position;
			EsplosionObj.transform.SetParent( gameObject.GetComponentInParent<Battery>().gameObject.transform, true );
			EsplosionObj.layer = gameObject.layer;
		
			AudioManager.PlaySFX( 105 );

			Collider[] 
				hitCollider = Physics.OverlapSphere( transform.position, ExplosionRadius );
		
			foreach( var col in hitCollider ) {
				if( col.tag == TargetTag ) {
					col.GetComponentInParent<TargetController>().HitAction( transform.position );
				}
			}
			Destroy( gameObject );
		}
	}
}
