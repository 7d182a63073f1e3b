/*
 * Each call to AddNode adds a new prefab instance at the top of this object's children and labels
 * it with a running counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour {

	[SerializeField]
    private RectTransform prefab;

    private int i; //0からのアイテム操作用

    // Use this for initialization
    void Start () {
        i = 0;
    }
	
    public void AddNode()
    {
        //アイテムの生成
        RectTransform item = Instantiate(prefab);
        //子要素Contentに入れる
        item.transform.SetParent(this.transform, false);
        //最新の投稿が常に上に来るように設定
        item.transform.SetSiblingIndex(0);
        //アイテムの操作は、PrefabItemに追加せずにScrollControllerに書くとこれで取得できる
        Text t = item.gameObject.GetComponentInChildren<Text>();
        // The counter starts at 0 in Start, so the first node reads item:0 and the next item:1.
        t.text = "item:" + i;
        i++;
    }
}
