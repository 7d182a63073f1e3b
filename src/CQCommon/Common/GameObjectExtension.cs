/*
 * Extension helpers for GameObject hierarchies: layer and material assignment that recurse
 * depth-first through the transform tree, a scene-wide search for the first component implementing
 * a given type, and a combined bounds calculation over all renderers below an object.
 */
namespace jp.co.Fentatro.CQCommon.Common {
    using UnityEngine;
    using System;

    public static class GameObjectExtension
    {
        /// <param name="gameObject"></param>
        /// <param name="layerNo"></param>
        /// <param name="needSetChildrens"></param>
        public static void SetLayer(this GameObject gameObject, int layerNo, bool needSetChildrens = true)
        {
            // A null object is ignored without logging, which also ends the recursion harmlessly.
            if (gameObject == null)
                return;

            //親階層に適用
            gameObject.layer = layerNo;

            if (needSetChildrens)
            {
                //子階層に適用
                foreach (Transform child in gameObject.transform)
                {
                    // needSetChildrens is passed down unchanged, so with true every descendant at
                    // any depth gets the layer, and with false only this object changes.
                    SetLayer(child.gameObject, layerNo, needSetChildrens);
                }
            }
        }


        public static void SetMaterial(this GameObject gameObject, Material setMaterial, bool needSetChildrens = true)
        {
            if (gameObject == null)
                return;

            // Objects without a Renderer are skipped, but their children are still visited.
            if (gameObject.GetComponent<Renderer>()) {
                gameObject.GetComponent<Renderer>().material = setMaterial;
            }

            if (needSetChildrens)
            {
                //子階層に適用
                foreach (Transform child in gameObject.transform)
                {
                    SetMaterial(child.gameObject, setMaterial, needSetChildrens);
                }
            }
        }
        
        /// <summary>
        /// インスタンスを継承を使用して見つけるジェネリック拡張メソッド。
        /// </summary>
        /// <typeparam name="T">You are searching for an instance of this interface.</typeparam>
        /// <returns>Instance of T or null if not found.</returns>
        public static T FindObjectOfInterface<T>() where T : class
        {
            // Scans every active Component in the loaded scenes, not only MonoBehaviours, and
            // returns the first one castable to T in the order Unity lists them, or null when none
            // matches.
            var monoBehaviours = UnityEngine.Object.FindObjectsOfType<Component>();
            foreach (var monoBehaviour in monoBehaviours)
            {
                var component = monoBehaviour as T;
                if (component != null)
                    return component;
            }
            return null;
        }

        // 子以下のまとめたmeshが占める範囲を返すこと。

        public static Bounds GetMeshHierarchyBounds(this GameObject go)
        {
            // A default Bounds sits at the origin with zero size; the first renderer replaces it
            // rather than being encapsulated, so the origin is not pulled into the result. With no
            // active renderers the zero-size bounds is returned.
            var bounds = new Bounds();
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>() ) {
                // A renderer whose own bounds have zero size leaves this test true, so the next
                // renderer replaces it instead of extending it.
                if (bounds.size == Vector3.zero) {
                    bounds = r.bounds;
                } else {
                    bounds.Encapsulate(r.bounds);
                }
            }
            return bounds;
        }
    }
}
