/*
 * Master data of the experience each level needs, from Resources/MasterData/ExpMap.json.
 */

public class Entity_ExpMap : MasterSheets<Entity_ExpMap.Param> {
	[System.SerializableAttribute]
	public class Param {
		public int Level;
		public int Exp;
	}
}
