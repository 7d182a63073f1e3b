/*
 * Singleton base whose GameObject survives scene loads once Initialize runs; destroying the
 * component destroys its GameObject too.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Common
{
  public class SingletonDontDestroyOnLoadMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : SingletonMonoBehaviour<T>
  {
    protected override void Initialize(){
      GameObject.DontDestroyOnLoad(gameObject);
    }

    void OnDestroy(){
      Destroy(gameObject);
    }
  }
}
