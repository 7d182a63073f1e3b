/*
 * Generic singleton base: Instance lazily finds an object of type T and logs a warning when none
 * exists. Awake keeps the first instance, runs Initialize on it and removes duplicate components.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Common
{
  public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
  {
    protected static T instance;
    public static T Instance {
      get {
        if (instance == null) {
          instance = (T)FindObjectOfType (typeof(T));
          if (instance == null) {
            Debug.LogWarning (typeof(T) + "is nothing");
          }
        }
        return instance;
      }
    }

    protected void Awake (){
      if( CheckInstance() ){
        this.Initialize();
      }
    }

    protected virtual void Initialize ()
    {
    }

    protected bool CheckInstance ()
    {
      if (instance == null) {
        instance = (T)this;
        return true;
      } else if (Instance == this) {
        return true;
      }
      // Only the duplicate component is removed, not its GameObject, and Initialize never runs for
      // it.
      Destroy (this);
      return false;
    }
  }
}
