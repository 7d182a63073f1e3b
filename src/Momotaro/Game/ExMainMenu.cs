/*
 * Main menu with four buttons: story book, collection book, item and present. Awake binds each
 * button's click to the matching InGameSceneManager handler. The other methods set which buttons
 * can be pressed, from the book alone up to all four.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.Game;
using jp.co.Fentatro.CQCommon.UI;
using UnityEngine.Events;

namespace jp.co.Fentatro.Momotaro.Game
{
    public class ExMainMenu : MainMenu
    {
        /// <summary>
        /// Each of the four objects must carry a Button, or Awake throws.
        /// </summary>
        [SerializeField]
        GameObject Book;
        [SerializeField]
        GameObject CollectionBook;
        [SerializeField]
        GameObject Item;
        [SerializeField]
        GameObject Present;

        private void Awake()
        {
            // The scene manager is fetched and cast at click time, not cached, so the cast throws
            // InvalidCastException if the current instance is not an InGameSceneManager.
            Book.GetComponent<Button>().onClick.AddListener(() => {
                InGameSceneManager manager = (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance;
                manager.OnToucBookButton();
            });

            CollectionBook.GetComponent<Button>().onClick.AddListener(() => {
                InGameSceneManager manager = (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance;
                manager.OnTouchCollectionBookButton();
            });

            Item.GetComponent<Button>().onClick.AddListener(() => {
                InGameSceneManager manager = (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance;
                manager.OnTouchItemButton();
            });

            Present.GetComponent<Button>().onClick.AddListener(() => {
                InGameSceneManager manager = (InGameSceneManager)SingletonMonoBehaviour<BaseInGameSceneManager>.Instance;
                manager.OnToucPresentButton();
            });
        }

        // Use this for initialization
        void Start()
        {
            
        }

        /// <summary>
        /// 物語(フィギュア)のみ選択可能にする
        /// </summary>
        public void BookOnlyActive()
        {
            this.Book.GetComponent<Button>().interactable = true;
            this.CollectionBook.GetComponent<Button>().interactable = false;
            this.Item.GetComponent<Button>().interactable = false;
            this.Present.GetComponent<Button>().interactable = false;
        }

        /// <summary>
        /// 図鑑のみ選択可能にする
        /// </summary>
        public void CollectionBookActive()
        {
            // The only state in which the book button is locked.
            this.Book.GetComponent<Button>().interactable = false;
            this.CollectionBook.GetComponent<Button>().interactable = true;
            this.Item.GetComponent<Button>().interactable = false;
            this.Present.GetComponent<Button>().interactable = false;
        }

        /// <summary>
        /// 物語と図鑑だけ選択可能にする
        /// </summary>
        public void BookAndCollectionBookActive()
        {
            // Item and present stay locked while both books are open.
            this.Book.GetComponent<Button>().interactable = true;
            this.CollectionBook.GetComponent<Button>().interactable = true;
            this.Item.GetComponent<Button>().interactable = false;
            this.Present.GetComponent<Button>().interactable = false;
        }

        /// <summary>
        /// 物語、図鑑、プレゼントが選択可能にします
        /// </summary>
        public void BookAndCollectionBookAndPresentActive()
        {
            // Present opens while item stays locked.
            this.Book.GetComponent<Button>().interactable = true;
            this.CollectionBook.GetComponent<Button>().interactable = true;
            this.Item.GetComponent<Button>().interactable = false;
            this.Present.GetComponent<Button>().interactable = true;
        }

        //全部がアクティブ
        public void AllActive()
        {
            // The only state in which the item button can be pressed.
            this.Book.GetComponent<Button>().interactable = true;
            this.CollectionBook.GetComponent<Button>().interactable = true;
            this.Item.GetComponent<Button>().interactable = true;
            this.Present.GetComponent<Button>().interactable = true;
        }
    }
}
