// Stand-in for the FingerGestures plug-in: the events and the gesture that InputManagerScript takes.
using UnityEngine;

public class FingerEvent
{
	public Vector2 Position;
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class FingerMotionEvent : FingerEvent
{
}

public class TapGesture
{
	public GameObject Selection;
}
