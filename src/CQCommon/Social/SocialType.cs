namespace jp.co.Fentatro.CQCommon.Social
{
    /// <summary>
    /// SocialType
    /// ソーシャル種別のENUM
    /// </summary>
    public enum SocialType
    {
        // 無し
        NONE,
        // ツイッター
        TWITTER,
        // フェイスブック
        FACEBOOK,
        // ライン
        LINE
    }
}
