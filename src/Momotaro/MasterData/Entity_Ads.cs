/*
 * Master data of the ad ids by key that AdsMaster reads, from Resources/MasterData/Ads.json.
 */

public class Entity_Ads : MasterSheets<Entity_Ads.Param> {
	[System.SerializableAttribute]
	public class Param {
		public string key;
		public string and_android_id;
		public string ios_iphone_id;
		public string ios_ipad_id;
	}
}
