/*
 * Master data of the oni of each level and their lines, from Resources/MasterData/CollectionItem.json.
 */

public class Entity_CollectionItem : MasterSheets<Entity_CollectionItem.Param> {
	[System.SerializableAttribute]
	public class Param {
		public int Id;
		public int Level;
		public int Route;
		public string ResourcePath;
		public string Name;
		public string Story;
		public string Story2;
		public int Exp;
		public string Serif;
	}
}
