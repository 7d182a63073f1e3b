/*
 * Master data of the game system values by key, from Resources/MasterData/GameSystem.json.
 */

public class Entity_GameSystem : MasterSheets<Entity_GameSystem.Param> {
	[System.SerializableAttribute]
	public class Param {
		public string key;
		public int int_value;
	}
}
