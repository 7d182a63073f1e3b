/*
 * Persistent singleton that exposes the IResourceManager component on its own GameObject, fetched
 * with GetComponent on every access.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Common
{
  using jp.co.Fentatro.CQCommon.Common;
  using jp.co.Fentatro.CQCommon.MasterData;

  public class SingletonInitializer : SingletonDontDestroyOnLoadMonoBehaviour<SingletonInitializer>
  {
    public IResourceManager ResourceManager {
      get {
        return GetComponent<IResourceManager> ();
      }
    }
  }
}
