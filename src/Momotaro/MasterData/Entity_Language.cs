/*
 * Master data of the texts by key, from Resources/MasterData/Language.json.
 */

public class Entity_Language : MasterSheets<Entity_Language.Param> {
	[System.SerializableAttribute]
	public class Param {
		public string key;
		public string text;
	}
}
