/*
 * Serializable flat store, keyed by class name joined with key, that PlayDataManager saves to and
 * loads from PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.Common
{
    [Serializable]
    public class PlayData
    {
        private Dictionary<string, object> data;

        internal PlayData()
        {
            this.data = new Dictionary<string, object>();
        }

        public void Save(string className, string key, object val)
        {
            // The two parts are joined without a separator, so ("Ab","c") and ("A","bc") address
            // the same entry.
            if (!data.ContainsKey(className + key))
            {
                data.Add(className + key, val);
            }
            else
            {
                data[className + key] = val;
            }
        }

        public void Clear()
        {
            data.Clear();
        }

        public T Load<T>(string className, string key, T defaultValue = default(T))
        {
            if (data.ContainsKey(className + key))
            {
                // This is a plain cast from object, so the stored type must match T exactly or an
                // InvalidCastException is thrown.
                return (T) data[className + key];
            }

            // A missing entry is logged and defaultValue is returned.
            Debug.Log(className + key + ": load default value");

            return defaultValue;
        }
    }
}
