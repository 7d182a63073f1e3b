// Stand-in for the touch gesture plugin (IT_Gesture, IT_Utility and their info types): the
// gesture events the code subscribes to. None is raised: this engine stand-in gives taps only, no
// drags, pinches or swipes. There is no UI raycast here either (the example clicks UI objects by
// name), so a screen position is never taken as being on UI.
using System;
using UnityEngine;

public class DragInfo
{
	public Vector2 delta;
}

public class PinchInfo
{
	public float magnitude;
}

public class SwipeInfo
{
}

public static class IT_Gesture
{
	public static event Action<DragInfo> onDraggingE;
	public static event Action<PinchInfo> onPinchE;
	public static event Action<Touch> onTouchDownE;
	public static event Action<Touch> onTouchUpE;
	public static event Action<Vector2> onMouse1DownE;
	public static event Action<Vector2> onMouse1UpE;
	public static event Action<SwipeInfo> onSwipeStartE;
	public static event Action<SwipeInfo> onSwipeEndE;

	/// <summary>Screen distances in the events are divided by this; there is no device DPI here.</summary>
	public static float GetDPIFactor() { return 1f; }
}

public static class IT_Utility
{
	public static bool IsCursorOnUI(Vector2 position) { return false; }

	public static GameObject GetHoveredUIElement(Vector2 position) { return null; }
}
