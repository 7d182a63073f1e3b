/*
 * Maps string keys to pairs of ad ids, one for iOS and one for Android, in a dictionary that
 * derived masters fill. GetIdSet returns null instead of throwing when a key is missing.
 */
using System.Collections.Generic;

namespace jp.co.Fentatro.CQCommon.MasterData
{
    /// <summary>
    /// BaseAdsMasterクラス
    /// </summary>
    public abstract class BaseAdsMaster : Master
    {

        protected Dictionary<string, IdSet> _dic = new Dictionary<string, IdSet>();

        protected BaseAdsMaster()
        {
        }

        public IdSet GetIdSet(string key)
        {
            return _dic.ContainsKey(key) ? _dic[key] : null;
        }

        /// <summary>
        /// Holds both platform ids for one key; the caller picks the one for its platform.
        /// </summary>
        public class IdSet
        {
            public IdSet(string iOSId, string androidId)
            {
                this.iOSId = iOSId;
                this.androidId = androidId;
            }

            public string iOSId { get; set; }
            public string androidId { get; set; }
        }
    }
}
