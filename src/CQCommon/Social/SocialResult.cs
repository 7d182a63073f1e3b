namespace jp.co.Fentatro.CQCommon.Social
{
    /// <summary>
    /// SocialResult
    /// ソーシャル結果のENUM
    /// </summary>
    public enum SocialResult
    {
        Done,
        Cancelled
    }
}
