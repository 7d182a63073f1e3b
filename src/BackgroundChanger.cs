/*
 * Sets this object's SpriteRenderer sprite to a stage entry's background from the stage master. On
 * start this happens unless the level manager reports the maximum level. Change uses the current
 * level, or the previous one when an item was used past level 1. Reset always loads entry 1.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.MasterData;
using jp.co.Fentatro.Momotaro.Common;
using jp.co.Fentatro.Momotaro.Game;
using jp.co.Fentatro.Momotaro.MasterData;

/// <summary>
/// BackgroundChanger.cs
/// </summary>
public class BackgroundChanger : MonoBehaviour 
{
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{

		if( !SingletonMonoBehaviour<GameLevelManager>.Instance.IsMaxLevel() )
		{
			Change();
		}
	}

	/// <summary>
	/// 背景のテクスチャーを変更
	/// </summary>
	public void Change()
	{
				//ステージレベルおさらい
				int lvl = SingletonMonoBehaviour<GameLevelManager>.Instance.Level;

		// For example, at level 3 with CheckUsedAnItem true, lvl becomes 2 and the level-2
		// background is shown; level 1 is never stepped down.
		if( (SingletonMonoBehaviour<GameLevelManager>.Instance.Level) != 1 && SingletonMonoBehaviour<StoryDataManager>.Instance.CheckUsedAnItem)
		{
			lvl -= 1;
		}

		ExMasterDataManager masterDataManager = SingletonMonoBehaviour<MasterDataManager>.Instance as ExMasterDataManager;
		BaseStageMaster baseMaster = masterDataManager.StageMaster;
		
		StageItem stageItem = (StageItem)((StageMaster)baseMaster).StageItems[lvl];
		
		//背景の画像生成
		GetComponent<SpriteRenderer>().sprite = stageItem.LoadBackground();
	}

	public void Reset(){

		ExMasterDataManager masterDataManager = SingletonMonoBehaviour<MasterDataManager>.Instance as ExMasterDataManager;
		BaseStageMaster baseMaster = masterDataManager.StageMaster;
		
		StageItem stageItem = (StageItem)((StageMaster)baseMaster).StageItems[1];
		
		//背景の画像生成
		GetComponent<SpriteRenderer>().sprite = stageItem.LoadBackground();
		
	}
}
