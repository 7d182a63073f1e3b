using System.Collections.Generic;
using UnityEngine;

namespace jp.co.Fentatro.CQCommon.MasterData {
    /// <summary>
    /// ゲームシステムマスターデータ抽象クラス
    /// </summary>
    public abstract class BaseGameSystemMaster : Master {
        /// <summary>
        /// ボーナスのバナー表示の開始間隔時間
        /// </summary>
        public float bonusBannerPopUpStartInterval;

        /// <summary>
        /// ボーナスのバナー表示の間隔時間
        /// </summary>
        public float bonusBannerPopUpInterval;

        /// <summary>
        /// ボーナスのバナー表示の有効期限
        /// </summary>
        public float bonusBannerEnableTimeLimit;

        /// <summary>
        /// 小経験値持ち上限
        /// </summary>
        public int smallExpItemPossessionLimit;

        /// <summary>
        /// 大経験値持ち上限
        /// </summary>
        public int largeExpItemPossessionLimit;

        /// <summary>
        /// 小経験値ストック上限
        /// </summary>
        public int smallExpItemStockLimit;

        /// <summary>
        /// 小経験値製造間隔
        /// </summary>
        public float smallExpItemProductionInterval;

        /// <summary>
        /// 大経験値製造間隔
        /// </summary>
        public float largeExpItemProductionInterval;

        /// <summary>
        /// 小経験値の経験値
        /// </summary>
        public int smallExpItemExp;

        /// <summary>
        /// 大経験値の経験値
        /// </summary>
        public int largeExpItemExp;

        /// <summary>
        /// ゲーム最大レベル
        /// </summary>
        public int maxLevel;

        /// <summary>
        /// ルート分岐が始まるレベル
        /// </summary>
        public int multiRouteStartLevel;

        /// <summary>
        /// androidレビュー用URI
        /// </summary>
        public string androidReviewUrl;

        /// <summary>
        /// iOSレビュー用URI
        /// </summary>
        public string iOSReviewUrl;

        /// <summary>
        /// レビューを表示する契機となる回数
        /// </summary>
        public int reviewTermTriggerCount;

        /// <summary>
        /// ボーナスのターゲットの最大値
        /// </summary>
        public int bonusTargetMax;

        /// <summary>
        /// オリジナルアプリURI
        /// </summary>
        public string recommendAppsUrl;

        /// <summary>
        /// エンディング画像1
        /// </summary>
        public string endingImage1;

        /// <summary>
        /// エンディング画像2
        /// </summary>
        public string endingImage2;

        /// <summary>
        /// エンディング画像3
        /// </summary>
        public string endingImage3;

        /// <summary>
        /// エンディング画像4
        /// </summary>
        public string endingImage4;

        /// <summary>
        /// ローカルプッシュ通知（リマインダー）発火を起動してからの経過時間
        /// </summary>
        public int localNotificationReminder;

        /// <summary>
        /// 経験値ゼロになると場合の広告を非表示にする経験値ストック所持分
        /// </summary>
        public int smallExpItemZeroAdInterval;

        /// <summary>
        /// 広告表示可否チェック用URL
        /// </summary>
        public string adEnableCheckUrl;

        /// <summary>
        /// CatsのリターンURLスキーム
        /// </summary>
        public string catsReturnURLScheme;

        /// <summary>
        /// CatsのiOS端末用AppID
        /// </summary>
        public string catsIOSAppId;

        /// <summary>
        /// CatsのiOS端末用アドレスサーバ
        /// </summary>
        public string catsIOSServerUrl;

        /// <summary>
        /// CatsのiOS端末用オプション
        /// </summary>
        public string catsIOSAppOptions;

        /// <summary>
        /// インタースティシャルの猶予時間
        /// </summary>
        public Dictionary<string, int> interstitialList = new Dictionary<string, int>();
    }
}
