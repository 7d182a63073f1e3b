/*
 * Publish checker whose check URL is the master data's adEnableCheckUrl; EnableCheck sets
 * isEnablePublish and fires the enable event, which ReviewManager.ReviewCheck requires before
 * showing anything.
 */
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace jp.co.Fentatro.CQCommon.Game
{
    public class ReviewPublishChecker : BasePublishChecker<ReviewPublishChecker>, IPublishChecker
    {
        public override string GetCheckURL()
        {
            return SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.adEnableCheckUrl;
        }

        /// <summary>
        /// 表示するように設定する
        /// </summary>
        protected override void EnableCheck()
        {
            isEnablePublish = true;
            onEnablePublishEvent.Invoke();
        }
    }
}
