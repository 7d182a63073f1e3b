using UnityEngine;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.Common
{
    /// <summary>
    /// IResourceManager
    /// Resourceの管理を行うInterface
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>
        /// Resourceより指定したPathの画像を読み込む
        /// </summary>
        /// <param name="img">設定対象のImageコンポーネント</param>
        /// <param name="path">対象画像のResource上のPath</param>
        void LoadImage(Image img, string path);

        /// <summary>
        /// Resourceからキャラクター情報のPrefabを取得する
        /// </summary>
        /// <param name="path">対象キャラクター情報のPrefabのResource上のPath</param>
        /// <returns>対象キャラクター情報のPrefab</returns>
        GameObject LoadCharacter(string path);

        /// <summary>
        /// Resourceからステージ情報のPrefabを取得する
        /// </summary>
        /// <param name="path">対象ステージ情報のPrefabのResource上のPath</param>
        /// <returns>対象ステージ情報のPrefab</returns>
        GameObject LoadStage(string path);

        /// <summary>
        /// Resourceから指定したディレクトリ内の
        /// 全てのImage要素を取得する
        /// パス指定でキャッシュする
        /// </summary>
        /// <param name="path">対象スプライト群のResource上のPath</param>
        /// <returns>対象スプライトの配列</returns>
        Sprite[] GetAllSprite(string path);

        /// <summary>
        /// キャッシュに保持しているリソースを全て削除する
        /// </summary>
        void RemoveAllCache();

        /// <summary>
        /// キャラクター情報の図鑑で使うキャプチャ画像のパスを取得する
        /// </summary>
        /// <param name="collectionItemId">対象キャラクター情報のID</param>
        /// <param name="isComplete">コンプリートしているかどうか</param>
        /// <returns>対象キャラクター情報のキャプチャ画像のパス</returns>
        string GetCollectionItemCapturePath(int collectionItemId, bool isComplete);

        /// <summary>
        /// コンプリート済みのキャラクター情報の図鑑で使うキャプチャ画像のパスを取得する
        /// </summary>
        /// <param name="collectionItemId">対象キャラクター情報のID</param>
        /// <returns>対象キャラクター情報のキャプチャ画像のパス</returns>
        string GetCompleteCollectionItemCapturePath(int collectionItemId);

        /// <summary>
        /// 未コンプリート時のキャラクター情報の図鑑で使うキャプチャ画像のパスを取得する
        /// </summary>
        /// <param name="collectionItemId">対象キャラクター情報のID</param>
        /// <returns>対象キャラクター情報のキャプチャ画像のパス</returns>
        string GetNotCompleteCollectionItemCapturePath(int collectionItemId);

        /// <summary>
        /// SNSアイコン画像を取得する
        /// </summary>
        /// <param name="collectionItemId">使うアイコンのキャラクター情報のID</param>
        /// <returns>対象キャラクター情報のPath</returns>
        string GetSNSPath(int collectionItemId);

        /// <summary>
        /// Resourcesのベースパスを取得する
        /// </summary>
        /// <returns>ResourcesのベースパスをString型で返す</returns>
        string GetBaseCapturePath();

        /// <summary>
        /// 共通リソースデータベースから取得する
        /// </summary>
        GameObject LoadResourceObject(string path);
    }
}
