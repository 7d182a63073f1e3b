/*
 * What the engine's scene and prefab files hold, written as code: makes objects, adds components,
 * sets their serialized fields and wires buttons to their handlers, for the scene setups.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEditor.Events;

namespace jp.co.Fentatro.Momotaro.Game
{
	public static class SceneBuilder
	{
		/// <summary>オブジェクトを作る</summary>
		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			return Place(new GameObject(name), parent, active);
		}

		/// <summary>UIオブジェクト(RectTransform)を作る</summary>
		public static GameObject UIObject(string name, Transform parent, bool active = true)
		{
			// Passing typeof(RectTransform) gives the object a RectTransform instead of a plain
			// Transform, which Text, Image and Button lay out by.
			return Place(new GameObject(name, typeof(RectTransform)), parent, active);
		}

		private static GameObject Place(GameObject go, Transform parent, bool active)
		{
			if (parent != null) {
				// With worldPositionStays false the new object keeps its identity local position,
				// rotation and scale, so it sits at the parent's origin.
				go.transform.SetParent(parent, false);
			}
			go.SetActive(active);
			return go;
		}

		/// <summary>コンポーネントを追加し、シリアライズフィールドを名前と値の組で設定する</summary>
		public static T Add<T>(GameObject go, params object[] fields) where T : Component
		{
			// On an active object AddComponent runs Awake and OnEnable at once, before Set fills
			// the fields, so only Start and later callbacks see the values.
			T component = go.AddComponent<T>();
			Set(component, fields);
			return component;
		}

		public static void Set(object target, params object[] fields)
		{
			// The fields alternate name and value: Set(m, "fadeTime", 0.5f) makes one call with
			// name fadeTime and value 0.5f. An odd count reads past the end and throws
			// IndexOutOfRangeException, and a name that is not a string throws
			// InvalidCastException.
			for (int i = 0; i < fields.Length; i += 2) {
				EngineLoop.SetSerialized(target, (string)fields[i], fields[i + 1]);
			}
		}

		public static Text Label(string name, Transform parent, string text = "", bool active = true)
		{
			Text label = UIObject(name, parent, active).AddComponent<Text>();
			label.text = text;
			return label;
		}

		public static Image Picture(string name, Transform parent, bool active = true)
		{
			return UIObject(name, parent, active).AddComponent<Image>();
		}

		/// <summary>ボタンを作り、クリックをハンドラにつなぐ(シーンファイルと同じく複製にも引き継がれる)</summary>
		public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
		{
			GameObject go = UIObject(name, parent, active);
			go.AddComponent<Image>();
			Button button = go.AddComponent<Button>();
			if (onClick != null) {
				// A persistent listener is saved as a target object and a method name, so onClick
				// must be a method of a UnityEngine.Object, such as a component.
				UnityEventTools.AddPersistentListener(button.onClick, onClick);
			}
			return button;
		}

		/// <summary>プレハブを作る(シーンには置かれない)</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			return EngineLoop.MakeAsset(build);
		}
	}
}
