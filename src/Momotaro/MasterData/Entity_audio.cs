/*
 * Master data of the sounds (SFX and BGM) that AudioSettings registers, from Resources/MasterData/Sounds.json.
 */

public class Entity_audio : MasterSheets<Entity_audio.Param> {
	[System.SerializableAttribute]
	public class Param {
		public int id;
		public string type;
		public string group;
		public string clipname;
		public string path;
	}
}
