/*
 * Turns a scroll view into a grid of pages that settles on one page after each drag or call. The
 * page count per axis gives a step size in normalized position; hIndex and vIndex hold the
 * selected page, and targetPosition holds that page's snapped position. While no drag is in
 * progress, Update eases the view toward targetPosition. After the first drag or Scroll call,
 * Update also keeps the indexes in step with the live position and reports them through
 * onUpdateSelect. OnEndDrag snaps to the page the drag ended nearest to, or moves one page when a
 * short drag went past the snapSensitivity share of the viewport.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace jp.co.Fentatro.CQCommon.UI
{
   /// <summary>
   /// SnapScrollRect
   /// </summary>
   public class SnapScrollRect : ScrollRect
   {
      /// <summary>
      /// Selected page per axis, counted from normalized position 0. These are also rewritten from
      /// the live position while the view moves.
      /// </summary>
      public int hIndex;
      public int vIndex;

      /// <summary>
      /// Normalized position the view eases toward whenever it is not being dragged.
      /// </summary>
      Vector2 targetPosition;
      /// <summary>
      /// Normalized distance between neighbouring pages: with 3 pages it is 1/(3-1) = 0.5, so page
      /// 2 sits at 1.0.
      /// </summary>
      float hPerPage;
      float vPerPage;
      bool dragging;

      int dragStartHIndex;
      int dragStartVIndex;

      /// <summary>
      /// Set by the first drag or Scroll call and never cleared; until then Update does not work
      /// out indexes from the position.
      /// </summary>
      bool isScrollControllActive;

      [SerializeField] private int horizontalPages = 3;
      [SerializeField] private int verticalPages = 3;

      public int HorizontalPages
      {
         get { return horizontalPages; }
         set
         {
            horizontalPages = value;
            // The step is recomputed here because Awake computes it only from the serialized
            // counts.
            hPerPage = 1.0f / (float)(horizontalPages - 1);
         }
      }
      public int VerticalPages
      {
         get { return verticalPages; }
         set
         {
            verticalPages = value;
            vPerPage = 1.0f / (float)(verticalPages - 1);
         }
      }

      public float smooth = 10f;
      [Range(0, 1)]
      public float snapSensitivity = 0.3f;

      [Serializable]
      public class OnUpdateSelectEvent : UnityEvent<int, int> { }
      [Serializable]
      public class OnFixPositionEvent : UnityEvent { }

      [SerializeField]
      [FormerlySerializedAs("OnUpdateSelect")]
      protected OnUpdateSelectEvent onUpdateSelect = new OnUpdateSelectEvent();
      [FormerlySerializedAs("OnFixPosition")]
      [SerializeField]
      protected OnFixPositionEvent onFixPosition = new OnFixPositionEvent();

      public OnUpdateSelectEvent OnUpdateSelect
      {
         get { return onUpdateSelect; }
         set { onUpdateSelect = value; }
      }
      public OnFixPositionEvent OnFixPosition
      {
         get { return onFixPosition; }
         set { onFixPosition = value; }
      }

		protected override void Awake()
      {
         base.Awake();
         hPerPage = 1.0f / (float)(horizontalPages - 1);
         vPerPage = 1.0f / (float)(verticalPages - 1);
      }
      protected override void Start()
      {
         base.Start();
         // The view begins easing toward the page named by the serialized indexes.
         targetPosition = GetSnapPosition();
      }

      void Update()
      {
         // 速度調整
         if (!dragging && normalizedPosition != targetPosition)
         {
						// Moves a fixed share of the remaining gap each frame: with smooth 10 and
						// a 0.016 s frame, 16% of the gap closes per frame.
						normalizedPosition = Vector2.Lerp(normalizedPosition, targetPosition, smooth * Time.deltaTime);
            // Below this gap the view jumps onto the target, so onFixPosition fires once per
            // arrival; afterwards the positions are equal and this block is skipped.
            if (Vector2.Distance(normalizedPosition, targetPosition) < 0.009f)
            {
               normalizedPosition = targetPosition;
               onFixPosition.Invoke();
            }
         }

         // This also runs during drags, so hIndex and vIndex already follow the finger when the
         // drag ends.
         if (isScrollControllActive && normalizedPosition != targetPosition) UpdateIndex();
      }

      public override void OnBeginDrag(PointerEventData eventData)
      {
         base.OnBeginDrag(eventData);
         dragging = true;
         isScrollControllActive = true;

         // The indexes at drag start let OnEndDrag tell whether the drag has already crossed into
         // another page.
         dragStartHIndex = hIndex;
         dragStartVIndex = vIndex;
      }

      public override void OnEndDrag(PointerEventData eventData)
      {
         base.OnEndDrag(eventData);
         // Snaps to the page that UpdateIndex found nearest while dragging.
         targetPosition = GetSnapPosition();
         dragging = false;

         if (viewport != null)
         {
            Canvas canvas = gameObject.GetComponentInParent<Canvas>();
            // sizeDelta times the canvas scale factor gives the viewport size in screen pixels,
            // the same units as the pointer positions.
            Vector2 viewportSizeDelta = viewport.sizeDelta * canvas.scaleFactor;

            var delta = eventData.position - eventData.pressPosition;

            // snapSensitivity分だけドラッグしたら移動させる.
            if (horizontal && (dragStartHIndex == hIndex))
            {
               // This runs only when the index at drag end equals the one at drag start. The
               // threshold for a step is, for example, 600 px * 0.3 = 180 px, and a leftward drag
               // (negative x) goes to the next page.
               float width = viewportSizeDelta.x;
               float acceptableRangeX = width * snapSensitivity;

               if (Mathf.Abs(delta.x) > acceptableRangeX)
               {
                  ScrollHorizontal(delta.x < 0);
               }
            }
            if (vertical && (dragStartVIndex == vIndex))
            {
               // On the vertical axis, a downward drag (negative y) goes to the next index.
               float height = viewportSizeDelta.y;
               float acceptableRangeY = height * snapSensitivity;
               
               if (Mathf.Abs(delta.y) > acceptableRangeY)
               {
                  ScrollVertical(delta.y < 0);
               }
            }
         }
      }

      public bool Scroll(int horizontalIndex, int verticalIndex)
      {
         isScrollControllActive = true;

         bool retValue = false;
         int old_hIndex = hIndex;
         int old_vIndex = vIndex;

         // An out-of-range index leaves that axis unchanged instead of failing.
         if (horizontalPages > horizontalIndex && horizontalIndex >= 0)
            hIndex = horizontalIndex;
         if (verticalPages > verticalIndex && verticalIndex >= 0)
            vIndex = verticalIndex;

         // Only sets the destination; Update moves the view over the following frames.
         targetPosition = GetSnapPosition();

         // True when either axis changed page; out-of-range requests and edge pages return false.
         retValue = !(old_hIndex == hIndex && old_vIndex == vIndex);
         return retValue;
      }

      public bool isScrollableNext()
      {
         // Checks only the horizontal axis when it is enabled, and otherwise the vertical one.
         if (this.horizontal)
         {
            return horizontalPages > hIndex + 1;
         }
         else
         {
            return verticalPages > vIndex + 1;
         }
      }

      public bool isScrollablePrev()
      {
         if (this.horizontal)
         {
            return 1 <= hIndex;
         }
         else
         {
            return 1 <= vIndex;
         }
      }

      /// <summary>
      /// 横スクロールで前後ページに移動
      /// </summary>
      /// <param name="isNext">True：次Index, Flase：前Index</param>
		public bool ScrollHorizontal(bool isNext)
		{
         if (isNext)
         {
            if (horizontalPages > hIndex + 1)
            {
               return Scroll(hIndex + 1, vIndex);
            }
         }
         else
         {
            if (1 <= hIndex)
            {
               return Scroll(hIndex - 1, vIndex);
            }
         }

         // At the first or last page the index is kept, but the target is still re-snapped to the
         // current page and false is returned.
         return Scroll(hIndex, vIndex);
      }

      /// <summary>
      /// 縦スクロールで前後ページに移動
      /// </summary>
      /// <param name="isNext">True：次Index, Flase：前Index</param>
		public bool ScrollVertical(bool isNext)
      {
			if (isNext)
         {
				if (verticalPages > vIndex + 1)
				{
               return Scroll(hIndex, vIndex + 1);
				}
         }
			else
         {
				if (1 <= vIndex)
				{
               return Scroll(hIndex, vIndex - 1);
            }
         }
			
         return Scroll(hIndex, vIndex);
      }

      private void UpdateIndex()
      {
         int tmp_hIndex = -1;
         int tmp_vIndex = -1;

         if (horizontal && horizontalPages > 0)
         {
            // Nearest page to the live position: x 0.7 with step 0.5 gives 1.4, which rounds to
            // page 1. Clamping keeps overshoot inside the page range.
            tmp_hIndex = Mathf.RoundToInt(normalizedPosition.x / hPerPage);
            tmp_hIndex = Mathf.Clamp(tmp_hIndex, 0, horizontalPages - 1);
            hIndex = tmp_hIndex;
         }
         if (vertical && verticalPages > 0)
         {
            tmp_vIndex = Mathf.RoundToInt(normalizedPosition.y / vPerPage);
            tmp_vIndex = Mathf.Clamp(tmp_vIndex, 0, verticalPages - 1);
            vIndex = tmp_vIndex;
         }

         // Fires on every frame this runs, even when the indexes did not change.
         onUpdateSelect.Invoke(hIndex, vIndex);
      }

      private Vector2 GetSnapPosition()
      {
         // An axis that cannot scroll keeps its current position, so snapping never moves it.
         return new Vector2(horizontal && horizontalPages > 0 ? hIndex * hPerPage : normalizedPosition.x,
                            vertical && verticalPages > 0 ? vIndex * vPerPage : normalizedPosition.y);
      }
   }
}
