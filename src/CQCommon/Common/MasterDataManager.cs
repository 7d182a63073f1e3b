/*
 * Persistent singleton that, during Initialize, looks up each master-data component on its own
 * GameObject, calls Init on those it finds, and exposes them through read-only properties. Each
 * master is independent: any of them may be absent, in which case its property stays null and
 * nothing is logged.
 */
namespace jp.co.Fentatro.CQCommon.Common {
	using UnityEngine;
	using jp.co.Fentatro.CQCommon.MasterData;

	/// <summary>
	/// MasterDataManager.
	/// </summary>
	public class MasterDataManager : SingletonDontDestroyOnLoadMonoBehaviour<MasterDataManager> {
		
		/** 言語マスターデータ */
		private BaseLanguageMaster _language = null;
		public BaseLanguageMaster Language { get { return _language; } }

		/** コレクションマスターデータ */
		private BaseCollectionItemMaster _collectionItemMaster = null;
		public BaseCollectionItemMaster Collection { get { return _collectionItemMaster; } }
		
		/** システムマスターデータ */
		private BaseGameSystemMaster _gameSystemMaster = null;
		public BaseGameSystemMaster GameSystem { get { return _gameSystemMaster; } }

		/** Expマスターデータ */
		private BaseExpMapMaster _expMapMaster = null;
		public BaseExpMapMaster ExpMapMaster { get { return _expMapMaster; } }
		
		/** Stageマスターデータ */
		private BaseStageMaster _stageMaster = null;
		public BaseStageMaster StageMaster { get { return _stageMaster; } }

		/** AdsIDマスターデータ */
		private BaseAdsMaster _adsMaster = null;
		public BaseAdsMaster AdsMaster { get { return _adsMaster; } }
		
		/** 初期化 */
		protected override void Initialize() {
			base.Initialize();
			
			// GetComponent searches only this GameObject, not its children, so every master must
			// be attached to the same object as this manager.
			_language = GetComponent(typeof(BaseLanguageMaster)) as BaseLanguageMaster;
			if (_language != null) {
				// Masters are initialised in this fixed order, language first and ads last, each
				// only once per Initialize.
				_language.Init();
			}
			
			_collectionItemMaster = GetComponent(typeof(BaseCollectionItemMaster)) as BaseCollectionItemMaster;
			if (_collectionItemMaster != null) {
				_collectionItemMaster.Init();
			}
			
			_gameSystemMaster = GetComponent(typeof(BaseGameSystemMaster)) as BaseGameSystemMaster;
			if (_gameSystemMaster != null) {
				_gameSystemMaster.Init();
			}
			
			_expMapMaster = GetComponent(typeof(BaseExpMapMaster)) as BaseExpMapMaster;
			if (_expMapMaster != null) {
				_expMapMaster.Init();
			}
			
			_stageMaster = GetComponent(typeof(BaseStageMaster)) as BaseStageMaster;
			if (_stageMaster != null) {
				_stageMaster.Init();
			}
			
			_adsMaster = GetComponent(typeof(BaseAdsMaster)) as BaseAdsMaster;
			if (_adsMaster != null) {
				_adsMaster.Init();
			}
		}
	}
}
