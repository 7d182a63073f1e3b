/*
 * Ad publish checker whose only customization is reading its check URL from the master-data game
 * system settings.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.Common;
namespace jp.co.Fentatro.CQCommon.Game
{
  public class AdsPublishChecker : BasePublishChecker<AdsPublishChecker>, IPublishChecker
  {
    public override string GetCheckURL()
    {
      return SingletonMonoBehaviour<MasterDataManager>.Instance.GameSystem.adEnableCheckUrl;
    }
  }
}
