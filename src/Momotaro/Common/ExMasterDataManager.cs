/*
 * Adds story data to the master data manager: after base setup it takes a StoryMaster component
 * from the same object and initializes it. Story stays null when that component is absent.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.Momotaro.MasterData;

namespace jp.co.Fentatro.Momotaro.Common
{
	/// <summary>
	/// 拡張マスターデータマネージャー.
	/// </summary>
	public class ExMasterDataManager : MasterDataManager
	{
		/// <summary>
		/// 物語データ.
		/// </summary>
		private StoryMaster _story;
		/// <summary>
		/// 物語の取得.
		/// </summary>
		public StoryMaster Story
		{
			get
			{
				return this._story;
			}
		}
		/// <summary>
		/// マスターデータの初期化.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			// 物語
			this._story = (StoryMaster)GetComponent( typeof(StoryMaster) );
			if( this._story != null )
			{
				this._story.Init();
			}
		}
	}
}
