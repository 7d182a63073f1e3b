/*
 * Builds the pages for the help scroll popup: one helpItemPrefab instance per sprite in the "help"
 * resource group, in the order returned.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class Help : PopUpScrollViewManager
	{
		
		[SerializeField] private GameObject helpItemPrefab;

		protected override System.Collections.Generic.List<GameObject> LoadItems()
		{
			// The base result is not used; the list built below is returned.
			base.LoadItems();
			var items = new System.Collections.Generic.List<GameObject>();

			var sprites = SingletonMonoBehaviour<SingletonInitializer>.Instance.ResourceManager.GetAllSprite("help");

			foreach (var sp in sprites)
			{
				var gameObject = Instantiate(helpItemPrefab);
				var imgs = gameObject.GetComponentsInChildren<UnityEngine.UI.Image>();
				// The first Image found, starting with the root, gets the sprite.
				imgs[0].sprite = sp;

				items.Add(gameObject);
			}

			return items;
		}
	}
}
