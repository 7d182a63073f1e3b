/*
 * Persistent singleton that owns one PlayData, loading it from PlayerPrefs during Initialize and
 * writing it back on Save as a BinaryFormatter stream encoded in Base64. Loading tries the current
 * layout first; when that throws ArgumentException it retries with OldPlayDataSerializeBinder and
 * flattens the nested OldPlayData into a new PlayData. If nothing can be read, the raw string is
 * copied to a separate key and Initialize starts from an empty PlayData.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Common
{
    public class PlayDataManager : SingletonDontDestroyOnLoadMonoBehaviour<PlayDataManager>
    {
        private PlayData playData;

        private readonly string saveDataKey = "playData";

        public PlayData Data
        {
            get { return playData; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Load returns null both when the key is absent and when the data is unreadable, so
            // after Initialize Data is always non-null.
            playData = Load<PlayData>(saveDataKey);

            if (playData == null)
            {
                playData = new PlayData();
            }
        }

        public bool Save()
        {
            return Save<PlayData>(saveDataKey, playData);
        }

        /// <summary>
        /// Each pair is written through PlayData.Save, overwriting matching entries and leaving
        /// others untouched, and then the whole store is persisted at once.
        /// </summary>
        public bool Save(string className, Dictionary<string, object> data)
        {
            foreach (var kvp in data)
            {
                playData.Save(className, kvp.Key, kvp.Value);
            }

            return Save();
        }

        private bool Save<T>(string prefKey, T serializableObject) where T : PlayData
        {
            var memoryStream = new MemoryStream();
            var binaryFormatter = new BinaryFormatter();
            // Only PlayerPrefsException is turned into a false return below; an exception thrown
            // while serialising here reaches the caller.
            binaryFormatter.Serialize(memoryStream, serializableObject);

            var base64Str = Convert.ToBase64String(memoryStream.ToArray());
            memoryStream.Dispose();

            try
            {
                PlayerPrefs.SetString(prefKey, base64Str);
                // PlayerPrefs.Save writes to disk immediately, so the data is not left waiting for
                // a normal application exit.
                PlayerPrefs.Save();
            }
            catch (PlayerPrefsException)
            {
                Debug.LogError("player data save failed.");
                return false;
            }

            return true;
        }

        private T Load<T>(string prefKey)
        {
            if (!PlayerPrefs.HasKey(prefKey))
            {
                return default(T);
            }

            var bf = new BinaryFormatter();
            var base64Str = PlayerPrefs.GetString(prefKey);
            var memoryStream = new MemoryStream(Convert.FromBase64String(base64Str));

            // Stays default, null for PlayData, unless one of the deserialisation attempts below
            // succeeds.
            T serializableObject = default(T);
            try
            {
                serializableObject = (T) bf.Deserialize(memoryStream);
            }
            catch (SerializationException se)
            {
                Debug.LogError("@@@@@" + se.Message);
            }
            catch (ArgumentException)
            {
                // A new formatter and a new stream are used because the first stream was already
                // read by the failed attempt.
                var obf = new BinaryFormatter();
                obf.Binder = new OldPlayDataSerializeBinder();
                OldPlayData oldPlayData = null;

                try
                {
                    var bi = new MemoryStream(Convert.FromBase64String(base64Str));
                    oldPlayData = obf.Deserialize(bi) as OldPlayData;
                    // Casting through object works because T is PlayData at the only call site.
                    serializableObject = (T) OldPlayDataConverter(oldPlayData);
                    Debug.Log("@@@@@ convert old playdata succeeded");
                }
                catch (Exception e)
                {
                    Debug.LogError("@@@@" + e.Message);
                }
            }

            if (serializableObject == null)
            {
                // Unreadable data is kept under its own key, so the next Save does not overwrite it
                PlayerPrefs.SetString(prefKey + "Unreadable", base64Str);
            }

            return serializableObject;
        }

        private object OldPlayDataConverter(OldPlayData d)
        {
            var newData = new PlayData();
            var oldData = d.GetData();

            // Every class name and key pair becomes one flat entry, e.g. class "Player" and key
            // "level" become "Playerlevel", as in PlayData.Save.
            foreach (var kvp1 in oldData)
            {
                var className = kvp1.Key;

                foreach (var kvp2 in kvp1.Value)
                {
                    newData.Save(className, kvp2.Key, kvp2.Value);
                }
            }

            return newData;
        }
    }
}
