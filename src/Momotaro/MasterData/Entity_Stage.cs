/*
 * Master data of the stages: their oni, the items they give and their backgrounds, from Resources/MasterData/Stage.json.
 */

public class Entity_Stage : MasterSheets<Entity_Stage.Param> {
	[System.SerializableAttribute]
	public class Param {
		public int Id;
		public int Level;
		public int Route;
		public string ModelPath;
		public string ModelName;
		public string ItemName1;
		public string ItemId1;
		public string ItemImagePath1;
		public int Rare1;
		public string Parameter1;
		public int ParameterRare1;
		public string Text1;
		public string ItemName2;
		public string ItemId2;
		public string ItemImagePath2;
		public int Rare2;
		public string Parameter2;
		public int ParameterRare2;
		public string Text2;
		public string Background;
	}
}
