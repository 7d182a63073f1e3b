/*
 * Unity helpers for finding components: one collects a type's components from a GameObject's
 * descendants without the object itself, the other scans every loaded component for an interface.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

namespace jp.co.Fentatro.CQCommon.Common
{
  public static class GameObjectExtensions {
    public static T[] GetComponentsInChildrenWithoutSelf<T>(this GameObject self) 
      where T:Component
    {
      // GetComponentsInChildren also returns the root's own components, so the filter drops any
      // whose gameObject is self.
      return self.GetComponentsInChildren<T>().Where(c => self != c.gameObject).ToArray();
    }

    /// 指定したインタフェースが実装されているものをListで
    /// ゲームオブジェクトを検索するので、回数減らしたい場合はキャッシュしましょう
    public static List<T> FindObjectsOfInterface<T>() where T : class
    {
      var list = new List<T>();
      var objs = UnityEngine.Object.FindObjectsOfType(typeof(Component)) as Component[];
      foreach( var obj in objs){
        var t = obj as  T;
        if (t != null)
        {
          list.Add(t);
        }
      }
      return list;
    }

  }
}
