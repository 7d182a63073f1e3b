namespace jp.co.Fentatro.CQCommon.Common {
	using System.IO;
	using UnityEngine;
	using UnityEngine.UI;
	using jp.co.Fentatro.CQCommon.Common;

	/// <summary>
	/// BaseResourceManager.
	/// </summary>
    public abstract class BaseResourceManager<T> : SingletonMonoBehaviour<T> where T : BaseResourceManager<T>, IResourceManager {

		/** Resource path */
		public static readonly string ImgDir = "Textures";
		public static readonly string CharacterDir = "Characters";
		public static readonly string StageDir = "Stages";
		public static readonly string SNSDir = "SNS"; 
		public static readonly string CutinDir = "Cutin";

		/// <summary>
		/// Loads the image.
		/// </summary>
		/// <param name="img">Image.</param>
		/// <param name="path">Path.</param>
		public virtual void LoadImage(Image img, string path) {
			string _path = ImgDir + "/" + path;
			var ta = (Sprite)Resources.Load(_path, typeof(Sprite));
			if (ta == null) {
				Debug.LogWarning("cannot load sprite. path: " + _path);
			}
			img.sprite = ta;
		}

		/// <summary>
		/// Gets all sprite.
		/// </summary>
		/// <returns>The all sprite.</returns>
		/// <param name="path">Path.</param>
		public virtual Sprite[] GetAllSprite(string path) {
			string _path = ImgDir + "/" + path;
			var sprites = Resources.LoadAll<Sprite>(_path);
			if (sprites == null) {
				Debug.LogWarning("cannot get sprites. path: " + _path);
			}
			return sprites;
		}

		/// <summary>
		/// Loads the character.
		/// </summary>
		/// <returns>The character.</returns>
		/// <param name="path">Path.</param>
		public virtual GameObject LoadCharacter(string path) {
			string _path = CharacterDir + "/" + path;
			var ta = (GameObject)Resources.Load(_path, typeof(GameObject));
			if (ta == null) {
				Debug.LogWarning("cannot load model. path: " + _path);
			}

			return ta;
		}

		/// <summary>
		/// Loads the stage.
		/// </summary>
		/// <returns>The stage.</returns>
		/// <param name="path">Path.</param>
		public virtual GameObject LoadStage(string path) {
			string _path = StageDir + "/" + path;
			var ta = (GameObject)Resources.Load(_path, typeof(GameObject));
			if (ta == null) {
				Debug.LogWarning("cannot load model. path: " + _path);
			}
			return ta;
		}
		
		/// <summary>
		/// Removes the all cache.
		/// </summary>
		public virtual void RemoveAllCache() {
			string _path = Application.temporaryCachePath + "/";
			string[] files = Directory.GetFiles(_path, "*");
 
	        foreach (var file in files)
	        {
	            File.Delete(file);
	        }
		}

		/// <summary>
		/// Gets the base capture path.
		/// </summary>
		/// <returns>The base capture path.</returns>
		public virtual string GetBaseCapturePath() {
			return Application.temporaryCachePath + "/base_capture.png";
		}

		/// <summary>
		/// Gets the collection item capture path.
		/// </summary>
		/// <returns>The collection item capture path.</returns>
		/// <param name="collectionItemId">Collection item identifier.</param>
		/// <param name="isComplete">If set to <c>true</c> is complete.</param>
		public virtual string GetCollectionItemCapturePath(int collectionItemId, bool isComplete) {
			if (!isComplete) {
				return GetNotCompleteCollectionItemCapturePath(collectionItemId);
			}
			else {
				return GetCompleteCollectionItemCapturePath(collectionItemId);
			}
		}

		/// <summary>
		/// Gets the not complete collection item capture path.
		/// </summary>
		/// <returns>The not complete collection item capture path.</returns>
		/// <param name="collectionItemId">Collection item identifier.</param>
		public virtual string GetNotCompleteCollectionItemCapturePath(int collectionItemId) {
			string path = Application.temporaryCachePath + "/collection_item_{0}.png";
			return string.Format(path, collectionItemId);
		}

		/// <summary>
		/// Gets the complete collection item capture path.
		/// </summary>
		/// <returns>The complete collection item capture path.</returns>
		/// <param name="collectionItemId">Collection item identifier.</param>
		public virtual string GetCompleteCollectionItemCapturePath(int collectionItemId) {
			string path = Application.temporaryCachePath + "/complete_collection_item_{0}.png";
			return string.Format(path, collectionItemId);
		}
		
		/// <summary>
		/// Gets the sns capture path.
		/// </summary>
		/// <returns>The sns capture path.</returns>
		public virtual string GetSNSPath(int collectionItemId) {
			string path = Application.temporaryCachePath + "/sns_item_{0}.png";
			
			bool bFileCheck = File.Exists(string.Format(path, collectionItemId));
			
			if(!bFileCheck) {
				Texture2D ics = Resources.Load(SNSDir + "/" + collectionItemId) as Texture2D;
				
				byte[] fileData = ics.EncodeToPNG();
				
				string destination = string.Format(path, collectionItemId);
            	File.WriteAllBytes(destination, fileData);
			}
			return string.Format(path, collectionItemId);
		}
		
		/// <summary>
		/// Gets the sprite of cutin.
		/// </summary>
		/// <returns>The all sprite.</returns>
		/// <param name="path">Path.</param>
		public virtual Sprite[] GetCutinSprite(string path) {
			string _path = CutinDir + "/" + path;
			var sprites = Resources.LoadAll<Sprite>(_path);
			if (sprites == null) {
				Debug.LogWarning("cannot get sprites. path: " + _path);
			}
			return sprites;
		}

		public virtual GameObject LoadResourceObject(string path){
			var ta = (GameObject)Resources.Load(path, typeof(GameObject));
			if (ta == null) {
				Debug.LogWarning("cannot load model. path: " + path);
			}

			return ta;
		}
	}
}
