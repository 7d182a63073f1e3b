/*
 * Turns holding a pointer on a Selectable into repeated OnLongPress events. A press schedules the
 * first event after repeatInterval seconds, and Update fires further events while the hold lasts.
 * Release, pointer exit or disabling ends the hold and raises OnResetPress.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace jp.co.Fentatro.CQCommon.UI
{
	public class LongPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
	{
		private bool pressed;
		private float nextActTime;

		[System.Serializable]
	    public class OnLongPressEvent : UnityEvent { }

		[System.Serializable]
		public class OnResetPressEvent : UnityEvent { }

	    [SerializeField]
	    [FormerlySerializedAs("OnLongPress")]
		protected OnLongPressEvent onLongPress = new OnLongPressEvent();

	    [SerializeField]
	    private float repeatInterval = 0.1f;

		[SerializeField]
		[FormerlySerializedAs("OnResetPress")]
		protected OnResetPressEvent onResetPress = new OnResetPressEvent();

	    public OnLongPressEvent OnLongPress
	    {
	        get { return onLongPress; }
	        set { onLongPress = value; }
	    }

		public OnResetPressEvent OnResetPress
		{
			get { return onResetPress; }
			set { onResetPress = value; }
		}

		void Update()
		{
			bool interactable = this.GetComponent<Selectable>().interactable;
			// Real time ignores Time.timeScale. A Selectable must be on this object, and repeats
			// pause while it is not interactable. For example, a press at 5.0 with a 0.1 interval
			// fires near 5.1, 5.2 and so on, limited by the frame rate.
			if (interactable && pressed && nextActTime < Time.realtimeSinceStartup)
			{
				Invoke ();
			}
		}

		private void Invoke ()
		{
			onLongPress.Invoke();
			nextActTime = Time.realtimeSinceStartup + repeatInterval;
		}

		#region IPointerDownHandler implementation

		public void OnPointerDown(PointerEventData eventData)
		{
			nextActTime = Time.realtimeSinceStartup + repeatInterval;
			pressed = true;
		}

		private void resetPressed()
		{
			// Runs on every release, exit or disable, even with no press before it, so
			// OnResetPress listeners may fire when nothing was held.
			pressed = false;
			onResetPress.Invoke();
		}

		#endregion

		#region IPointerUpHandler implementation

		public void OnPointerUp(PointerEventData eventData)
		{
			resetPressed();
		}

		#endregion

		public void OnPointerExit(PointerEventData eventData)
		{
			resetPressed();
		}

		void OnDisable()
		{
			resetPressed();
		}
	}
}
