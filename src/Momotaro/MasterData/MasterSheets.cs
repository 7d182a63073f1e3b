/*
 * The shape every Entity_* master data object has: sheets, each a list of rows (Param).
 */
using System.Collections.Generic;
using UnityEngine;

public class MasterSheets<TParam> : ScriptableObject {
	public List<Sheet> sheets = new List<Sheet>();

	[System.SerializableAttribute]
	public class Sheet {
		public string name = string.Empty;
		public List<TParam> list = new List<TParam>();
	}
}
