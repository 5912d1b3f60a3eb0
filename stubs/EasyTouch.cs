// Stand-in for the EasyTouch plug-in: with no touch screen here, Tap and Swipe raise its events,
// as a finger would.
using System;

public class EasyTouch {
	public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other }

	public static event Action<Gesture> On_SwipeEnd;
	public static event Action<Gesture> On_SimpleTap;

	public static void Tap () {
		if (On_SimpleTap != null)
			On_SimpleTap (new Gesture ());
	}

	public static void Swipe (SwipeDirection direction) {
		if (On_SwipeEnd != null)
			On_SwipeEnd (new Gesture { swipe = direction });
	}
}

public class Gesture {
	public EasyTouch.SwipeDirection swipe;
}
