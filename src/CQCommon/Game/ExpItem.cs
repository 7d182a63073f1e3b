/*
 * Serializable holder for an experience item's size, Small or Large.
 */
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Game
{
	[System.Serializable]
	public class ExpItem {
		public enum ItemType {
			Small,
			Large
		}
		public ExpItem.ItemType type;

		public ExpItem (ExpItem.ItemType t){type = t;}
	}
}
