/*
 * Master data of the story book: five pages and an ending page for each level, from Resources/MasterData/Story.json.
 */

public class Entity_Story : MasterSheets<Entity_Story.Param> {
	/// <summary>
	/// SerializableAttribute lets Unity's serializer store Param rows in the sheet lists, and it
	/// matches stored values to these fields by name, so renaming a field stops its value from
	/// loading.
	/// </summary>
	[System.SerializableAttribute]
	public class Param {
		public int Id;
		public int Level;
		/// <summary>
		/// Pages 1 to 5 repeat the same seven fields: page n has Title n, Image n, ChangeImage n,
		/// Item n, Story n, ChangeStory n and EndingTitle n.
		/// </summary>
		public string Title1;
		public string Image1;
		public string ChangeImage1;
		public string Item1;
		public string Story1;
		public string ChangeStory1;
		public string EndingTitle1;
		public string Title2;
		public string Image2;
		public string ChangeImage2;
		public string Item2;
		public string Story2;
		public string ChangeStory2;
		public string EndingTitle2;
		public string Title3;
		public string Image3;
		public string ChangeImage3;
		public string Item3;
		public string Story3;
		public string ChangeStory3;
		public string EndingTitle3;
		public string Title4;
		public string Image4;
		public string ChangeImage4;
		public string Item4;
		public string Story4;
		public string ChangeStory4;
		public string EndingTitle4;
		public string Title5;
		public string Image5;
		public string ChangeImage5;
		public string Item5;
		public string Story5;
		public string ChangeStory5;
		public string EndingTitle5;
		/// <summary>
		/// The ending page has the same set of fields without a number and without Item.
		/// </summary>
		public string TitleEnding;
		public string EndingEmage;
		public string ChangeEndingImage;
		public string EndingStory;
		public string ChangeEndingStory;
		public string EndingTitle;
	}
}
