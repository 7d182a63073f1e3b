/*
 * Records each child ParticleSystem's original start size, gravity modifier and start speed in
 * Awake, and whenever Scale is set recomputes those values from the recorded originals, so
 * repeated changes never compound.
 */
namespace jp.co.Fentatro.CQCommon.Common {
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// ParticleSystemのスケーリングを行うコンポーネント.
	/// パーティクルを親に貼り付けて、スケールを変更すると無限につづくので、
	/// このスクリプトをパーティクルに貼り付けて使う.
	/// </summary>
	public class ParticleScaler : MonoBehaviour {
		private float _scale		= 1f;
		private Dictionary<ParticleSystem, Dictionary<string, float>> _particleInfo = new Dictionary<ParticleSystem, Dictionary<string, float>>();
		
		/// <summary>
		/// 縮尺.
		/// </summary>
		/// <value>The scale.</value>
		public float Scale {
			set {
				_scale	= value;
				// The scale is clamped to 0..1, e.g. 1.5 becomes 1, so it can only shrink
				// particles, never enlarge them.
				_scale	= Mathf.Clamp( _scale, 0, 1 );
				ChangeScale();
			}
			get {
				return _scale;
			}
		}
		
		void Awake () {
			Dictionary<string, float> val = new Dictionary<string, float>();
			ParticleSystem[] pss = base.gameObject.GetComponentsInChildren<ParticleSystem>();
			// input pss.
			foreach( ParticleSystem ps in pss ) {
				val = new Dictionary<string, float>();
				val.Add("startSize", ps.startSize);
				val.Add("gravityModifier", ps.gravityModifier);
				val.Add("startSpeed", ps.startSpeed);
				val.Add("startLifetime", ps.startLifetime);
				_particleInfo.Add( ps, val );
			}
		}
		
		private void ChangeScale() {
			ParticleSystem[] pss = base.gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem ps in pss ) {
				// Particle systems added under this object after Awake are not in the dictionary
				// and keep their current values.
				if( _particleInfo.ContainsKey( ps ) ) {
					Dictionary<string, float> val = _particleInfo[ps];
					// Example: original start size 2 with Scale 0.5 gives 1, and setting 0.5 again
					// still gives 1 rather than 0.5.
					ps.startSize = val["startSize"] * _scale;
					ps.gravityModifier = val["gravityModifier"] * _scale;
					ps.startSpeed = val["startSpeed"] * _scale;
				}
			}
		}
	}
}
