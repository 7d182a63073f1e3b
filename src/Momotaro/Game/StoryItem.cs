/*
 * Turns one story master row into six parallel slots, five numbered entries plus a final ending
 * slot, each holding a title, image, change image, item, story, change story and ending title. The
 * constructor fills seven lists in lockstep, so one index addresses the same slot in every list.
 * It also builds endingItemList, which names the item tied to each slot that has a change story.
 * Most getters read or load a slot by index, while GetEndingTitle and LoadEndingImage find a slot
 * by item name in endingItemList and reuse that index on the other lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;

namespace jp.co.Fentatro.Momotaro.Game
{
	public class StoryItem {
		/// <summary>
		/// Sentinel stored in place of an empty master cell; GetChangeImage and
		/// GetChangeImageTexture return null when they find it, and endingItemList uses it for
		/// slots with no change story.
		/// </summary>
		public const string EMPTY = "empty";
		public const string SECOND = "2_";
		/// <summary>
		/// Suffix added to an item name that already has an entry in endingItemList, giving the
		/// repeated item a distinct key; GetEndingTitle and LoadEndingImage retry their lookup with
		/// it.
		/// </summary>
		public const string DOUBLE = "_2";
		/// <summary>
		/// Key placed in endingItemList for the ending slot when ChangeEndingStory is set.
		/// </summary>
		public const string ENDING_ITEM = "ending_item";

		public int Id { get; set; }
		public int Level { get; set; }

		private IList<string> titles = new List<string>();
		private IList<string> images = new List<string>();
		private IList<string> changeImages = new List<string>();
		private IList<string> items = new List<string>();
		private IList<string> stories = new List<string>();
		private IList<string> changeStories = new List<string>();
		private IList<string> endingTitles = new List<string>();

		/// <summary>
		/// Each constructor step adds exactly one entry here, so its indices line up with titles,
		/// changeImages and endingTitles.
		/// </summary>
		private IList<string> endingItemList = new List<string>();


		public StoryItem(Entity_Story.Param item) {
			Id = item.Id;
			Level = item.Level;
			// Only string.Empty is swapped for EMPTY; a null cell is kept as null.
			titles.Add(item.Title1 != string.Empty ? item.Title1 : EMPTY);
			images.Add(item.Image1 != string.Empty ? item.Image1 : EMPTY);
			changeImages.Add(item.ChangeImage1 != string.Empty ? item.ChangeImage1 : EMPTY);
			items.Add(item.Item1 != string.Empty ? item.Item1 : EMPTY);
			stories.Add(item.Story1 != string.Empty ? item.Story1 : EMPTY);
			changeStories.Add(item.ChangeStory1 != string.Empty ? item.ChangeStory1 : EMPTY);
			endingTitles.Add(item.EndingTitle1 != string.Empty ? item.EndingTitle1 : EMPTY);
			// endingItemList takes the raw Item1, not the EMPTY-substituted value, so a change
			// story with a blank item adds an empty string. Example: if Item1 and Item3 are both A
			// and each has a change story, the entries are A at index 0 and A_2 at index 2.
			if (item.ChangeStory1 != string.Empty) {
				if (endingItemList.IndexOf(item.Item1) == -1) {
					endingItemList.Add(item.Item1);
				}
				else {
					endingItemList.Add(item.Item1 + DOUBLE);
				}
			}
			else {
				endingItemList.Add(EMPTY);
			}

			titles.Add(item.Title2 != string.Empty ? item.Title2 : EMPTY);
			images.Add(item.Image2 != string.Empty ? item.Image2 : EMPTY);
			changeImages.Add(item.ChangeImage2 != string.Empty ? item.ChangeImage2 : EMPTY);
			items.Add(item.Item2 != string.Empty ? item.Item2 : EMPTY);
			stories.Add(item.Story2 != string.Empty ? item.Story2 : EMPTY);
			changeStories.Add(item.ChangeStory2 != string.Empty ? item.ChangeStory2 : EMPTY);
			endingTitles.Add(item.EndingTitle2 != string.Empty ? item.EndingTitle2 : EMPTY);
			if (item.ChangeStory2 != string.Empty) {
				if (endingItemList.IndexOf(item.Item2) == -1) {
					endingItemList.Add(item.Item2);
				}
				else {
					endingItemList.Add(item.Item2 + DOUBLE);
				}
			}
			else {
				endingItemList.Add(EMPTY);
			}

			titles.Add(item.Title3 != string.Empty ? item.Title3 : EMPTY);
			images.Add(item.Image3 != string.Empty ? item.Image3 : EMPTY);
			changeImages.Add(item.ChangeImage3 != string.Empty ? item.ChangeImage3 : EMPTY);
			items.Add(item.Item3 != string.Empty ? item.Item3 : EMPTY);
			stories.Add(item.Story3 != string.Empty ? item.Story3 : EMPTY);
			changeStories.Add(item.ChangeStory3 != string.Empty ? item.ChangeStory3 : EMPTY);
			endingTitles.Add(item.EndingTitle3 != string.Empty ? item.EndingTitle3 : EMPTY);
			if (item.ChangeStory3 != string.Empty) {
				if (endingItemList.IndexOf(item.Item3) == -1) {
					endingItemList.Add(item.Item3);
				}
				else {
					endingItemList.Add(item.Item3 + DOUBLE);
				}
			}
			else {
				endingItemList.Add(EMPTY);
			}
			titles.Add(item.Title4 != string.Empty ? item.Title4 : EMPTY);
			images.Add(item.Image4 != string.Empty ? item.Image4 : EMPTY);
			changeImages.Add(item.ChangeImage4 != string.Empty ? item.ChangeImage4 : EMPTY);
			items.Add(item.Item4 != string.Empty ? item.Item4 : EMPTY);
			stories.Add(item.Story4 != string.Empty ? item.Story4 : EMPTY);
			changeStories.Add(item.ChangeStory4 != string.Empty ? item.ChangeStory4 : EMPTY);
			endingTitles.Add(item.EndingTitle4 != string.Empty ? item.EndingTitle4 : EMPTY);
			if (item.ChangeStory4 != string.Empty) {
				if (endingItemList.IndexOf(item.Item4) == -1) {
					endingItemList.Add(item.Item4);
				}
				else {
					endingItemList.Add(item.Item4 + DOUBLE);
				}
			}
			else {
				endingItemList.Add(EMPTY);
			}

			titles.Add(item.Title5 != string.Empty ? item.Title5 : EMPTY);
			images.Add(item.Image5 != string.Empty ? item.Image5 : EMPTY);
			changeImages.Add(item.ChangeImage5 != string.Empty ? item.ChangeImage5 : EMPTY);
			items.Add(item.Item5 != string.Empty ? item.Item5 : EMPTY);
			stories.Add(item.Story5 != string.Empty ? item.Story5 : EMPTY);
			changeStories.Add(item.ChangeStory5 != string.Empty ? item.ChangeStory5 : EMPTY);
			endingTitles.Add(item.EndingTitle5 != string.Empty ? item.EndingTitle5 : EMPTY);
			if (item.ChangeStory5 != string.Empty) {
				if (endingItemList.IndexOf(item.Item5) == -1) {
					endingItemList.Add(item.Item5);
				}
				else {
					endingItemList.Add(item.Item5 + DOUBLE);
				}
			}
			else {
				endingItemList.Add(EMPTY);
			}
					
			// The ending slot always sits at index 5, after the five numbered slots.
			titles.Add(item.TitleEnding != string.Empty ? item.TitleEnding : EMPTY);
			images.Add(item.EndingEmage != string.Empty ? item.EndingEmage : EMPTY);
			changeImages.Add(item.ChangeEndingImage != string.Empty ? item.ChangeEndingImage : EMPTY);
			// The ending slot has no item of its own, so GetItem(5) always returns EMPTY.
			items.Add(EMPTY);
			stories.Add(item.EndingStory != string.Empty ? item.EndingStory : EMPTY);
			changeStories.Add(item.ChangeEndingStory != string.Empty ? item.ChangeEndingStory : EMPTY);
			endingTitles.Add(item.EndingTitle != string.Empty ? item.EndingTitle : EMPTY);
			if (item.ChangeEndingStory != string.Empty ) {
				endingItemList.Add(ENDING_ITEM);
			}
			else {
				endingItemList.Add(EMPTY);
			}
		}

		/// <summary>
		/// This is 6 for every instance, since the constructor adds six entries to images.
		/// </summary>
		public int Count {
			get {
				return images.Count;
			}
		}

		public Sprite  GetImage(int index) {
			// Loads the stored path as it is, including EMPTY, without the check that
			// GetChangeImage makes.
			return Resources.Load<Sprite>(images[index]);
		}

		public string GetChangeImagePath(int index) {
			return changeImages[index];
		}

		public Sprite GetChangeImage(int index) {
			if (changeImages[index] == EMPTY) {
				return null;
			}
			return Resources.Load<Sprite>(changeImages[index]);
		}

		public Texture2D GetChangeImageTexture(int index) {
			if (changeImages[index] == EMPTY) {
				return null;
			}
			// Textures are read from a Textures/ subfolder under Resources, while sprites use the
			// bare path.
			return Resources.Load<Texture2D>("Textures/" + changeImages[index]);
		}

		public string GetItem(int index) {
			return items[index];
		}
		
		/// <summary>
		/// Returns the first matching slot, or -1 when no slot holds the item.
		/// </summary>
		public int GetItemIndex(string item) {
			return items.IndexOf(item);
		}
		
		/// <summary>
		/// Returns true only when slot index holds target. An index outside 0 to 5 gives false
		/// rather than throwing. Example: with items A, B, A, CheckItemIndex(A, 2) is true and
		/// CheckItemIndex(A, 1) is false.
		/// </summary>
		public bool CheckItemIndex(string target, int index) {
			int count = 0;
			foreach (string item in items) {
				if (item == target && count == index) {
					return true;
				}
				count++;
			}
			return false;
		}

		public string GetTitle(int index) {
			return titles[index];
		}

		public string GetStory(int index) {
			return stories[index];
		}

		public string GetChangeStory(int index) {
			return changeStories[index];
		}

		/// <summary>
		/// Returns the field itself, so callers see the constructor's entries directly.
		/// </summary>
		public IList<string>GetEndingItems() {
			return endingItemList;
		}

		public string GetEndingTitle(string itemName) {
			// Tries the exact name first and then the name with DOUBLE, and reuses the found index
			// on endingTitles. If neither matches, index stays -1 and the list indexer throws
			// ArgumentOutOfRangeException.
			int index = endingItemList.IndexOf(itemName);
			if (index == -1) {
				index = endingItemList.IndexOf(itemName + DOUBLE);
			}
			return endingTitles[index];
		}

		public Sprite LoadEndingImage(string itemName) {
			int index = endingItemList.IndexOf(itemName);
			if (index == -1) {
				index = endingItemList.IndexOf(itemName + DOUBLE);
			}
			// Uses the same lookup as GetEndingTitle, and loads the slot's change image as a
			// Sprite without an EMPTY check.
			return Resources.Load<Sprite>(changeImages[index]);
		}

	}
}
