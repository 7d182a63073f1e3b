namespace jp.co.Fentatro.CQCommon.Common {
	using UnityEngine;
	using UnityEngine.UI;
	
	/// <summary>
	/// 画像のリソースパスを一か所で管理するクラス
	/// </summary>
    public class ResourceManager : BaseResourceManager<ResourceManager>, IResourceManager {
	}
}
