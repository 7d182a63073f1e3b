/*
 * Pop-up notice with a message and either one OK button or a pair of buttons. Callers set the text
 * with SetMessage, choose the layout with IsOkOnly and add listeners to OnOkClick. InvokeOnOkClick
 * runs those listeners and then closes the panel.
 */
using UnityEngine;
using jp.co.Fentatro.CQCommon.UI;
using jp.co.Fentatro.CQCommon.Common;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace jp.co.Fentatro.Momotaro.UI{
	public class NoticePanel : PopUpViewManager {

        [SerializeField]
        public Button button1;
        [SerializeField]
        public Button button2;
        [SerializeField]
        public Button button3;
        [SerializeField]
        public Text message;
		private bool okOnly;


        public NoticePanel.OnOkClickEvent OnOkClick
        {
            get { return onOkClick; }
            set { onOkClick = value; }
        }
        
        /// <summary>
        /// Close runs whether or not any listener is attached, so an OK press always dismisses the
        /// notice.
        /// </summary>
        public void InvokeOnOkClick()
        {
            if (OnOkClick != null)
            {
                OnOkClick.Invoke();
            }
            Close();
        }

        [System.Serializable]
        public class OnOkClickEvent : UnityEvent
        {
        }

        /// <summary>
        /// FormerlySerializedAs makes listener data saved under the name "OnOkClick" load into this
        /// field.
        /// </summary>
        [FormerlySerializedAs("OnOkClick")]
        [SerializeField]
        protected NoticePanel.OnOkClickEvent onOkClick = new NoticePanel.OnOkClickEvent();

        // Use this for initialization
        void Start () {
	    
		}
	
		
		// Update is called once per frame
		void Update () {
		}

        public void SetMessage(string message)
        {
            this.message.text = message;
        }

        public bool IsOkOnly
        {
            get { return okOnly; }
            set {
                okOnly = value;
                // button3 is the lone OK button; otherwise button1 and button2 are shown and
                // button3 is hidden. The setter changes visibility at once.
                if (okOnly)
                {
                    this.button1.gameObject.SetActive(false);
                    this.button2.gameObject.SetActive(false);
                    this.button3.gameObject.SetActive(true);
                } else
                {
                    this.button1.gameObject.SetActive(true);
                    this.button2.gameObject.SetActive(true);
                    this.button3.gameObject.SetActive(false);

                }
            }
        }
	}

}
