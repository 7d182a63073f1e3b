/*
 * Scene singleton that gathers every IPlayDataControl in the scene when its Awake check passes. In
 * Start it has each of them load from the shared PlayData. Save asks each to write back before
 * PlayDataManager persists the data.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.Fentatro.CQCommon.Common
{
  public class SceneManager<T> : SingletonMonoBehaviour<T> where T : SceneManager<T>, ISceneManager
  {
    public Canvas uiRoot;
    private List<IPlayDataControl> playDataControls;

    protected PlayData playData {
      get{ return PlayDataManager.Instance.Data; }
    }

    protected override void Initialize(){
      base.Initialize();
      playDataControls = GameObjectExtensions.FindObjectsOfInterface<IPlayDataControl>();
    }

    protected virtual void Start(){
      Load();
    }

    public void Save(){
      if( playDataControls != null ){
        foreach ( IPlayDataControl control in playDataControls ){
          control.SaveData();
        }
      }
      // The controls push their state first, so PlayDataManager persists the updated values.
      PlayDataManager.Instance.Save();
    }

    public void Load(){
      if( playDataControls != null ){
        foreach ( IPlayDataControl control in playDataControls ){
          control.LoadData(playData);
        }
      }
    }
  }
}
