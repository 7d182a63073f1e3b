/*
 * Serializable dictionary keyed by class name and then key; PlayDataManager deserialises it
 * through OldPlayDataSerializeBinder and flattens it into PlayData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Common
{
    [Serializable]
    public class OldPlayData
    {
        private Dictionary<string, Dictionary<string, object>> data;

        internal OldPlayData()
        {
            data = new Dictionary<string, Dictionary<string, object>>();
        }

        public Dictionary<string, Dictionary<string, object>> GetData()
        {
            return data;
        }

        public void Save(string className, string key, object val)
        {
            // The inner dictionary for a class is created on the first Save for that class name.
            if (!data.ContainsKey(className))
            {
                data.Add(className, new Dictionary<string, object>());
            }

            // Saving an existing key overwrites its value; a new key is added.
            if (data[className].ContainsKey(key))
            {
                data[className][key] = val;
            }
            else
            {
                data[className].Add(key, val);
            }
        }

        public T Load<T>(string className, string key, T defaultValue = default(T))
        {
            if (data.ContainsKey(className) && data[className].ContainsKey(key))
            {
                // This is a plain cast from object, so the stored type must match T exactly; a
                // boxed int read as long throws InvalidCastException.
                return (T) data[className][key];
            }

            // A missing class or key is not an error: it is logged and defaultValue is returned.
            Debug.Log(className + " " + key + ": load default value");

            return defaultValue;
        }
    }
}
