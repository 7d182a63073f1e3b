/*
 * Cut-in sprite animation that loads its frames from the Resources folder Cutin/<level> and
 * toggles a camera and render texture around playback. Reset turns the camera on and shows the
 * render texture only in RICH mode; on_finish turns both off.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;

namespace jp.co.Fentatro.CQCommon.UI {
	public class CutoinAnimation : SpriteAnimationBase {
		public enum EFFECT_ACTION {
			SIMPLE = 0,
			RICH,
			MAX
		};

		EFFECT_ACTION	m_eEffectAction	= EFFECT_ACTION.SIMPLE;
		int				m_iEffectLevel	= 0;


		[SerializeField]
		private GameObject objCamera;
		[SerializeField]
		private GameObject objRenderTexture;


		void Start () {
			if(sprites.Length == 0) {
				// Setting this to -1 forces a load even when the game level is 0, which would
				// otherwise match the starting value and skip the load.
				m_iEffectLevel	= -1;
				this.SetEffectLevel(EFFECT_ACTION.SIMPLE, SingletonMonoBehaviour<GameLevelManager>.Instance.Level);
			}
			
			Init();
		}

		public void SetEffectLevel(EFFECT_ACTION _eAction, int _iLevel) {
			m_eEffectAction	= _eAction;

			Sprite[] sp;
			
			if(m_iEffectLevel != _iLevel) {
				sp	= Resources.LoadAll<Sprite>("Cutin/" + _iLevel); 
				
				if(sp != null) {
					// Frame names must parse as integers; sorting them by number puts 10 after 9,
					// where name order would put it after 1.
					System.Array.Sort(sp, delegate (Sprite a, Sprite b) {
						return (int.Parse(a.name) - int.Parse(b.name));
					});
					sprites	= sp;
				}
				
				m_iEffectLevel	= _iLevel;
			}
		}

		public override void Reset () {
			base.Reset();

			if(objCamera != null) objCamera.SetActive(true);

			if(this.m_eEffectAction == EFFECT_ACTION.RICH) {
				if(objRenderTexture != null) objRenderTexture.SetActive(true);
			} else {
				if(objRenderTexture != null) objRenderTexture.SetActive(false);
			}
		}

		public override void on_finish () {
			base.on_finish();

			if(objCamera != null)			objCamera.SetActive(false);
			if(objRenderTexture != null)	objRenderTexture.SetActive(false);
		}
	}
}
