using UnityEngine;

/// <summary>
/// Watches mouse button 0 (a touch arrives as the mouse) and raises onSwipe on release. A release
/// closer than MinSwipeDistance to the start is a tap and raises nothing.
/// </summary>
public class SwipeManager : MonoBehaviour
{
	/// <summary>
	/// In pixels.
	/// </summary>
	public float MinSwipeDistance = 50.0f;

	/// <summary>
	/// In seconds; a press held longer is marked as a long press.
	/// </summary>
	public float LongPressDuration = 0.5f;

	public event System.Action<SwipeAction> onSwipe;

	/// <summary>
	/// Sectors counterclockwise from Right (0 degrees), 45 degrees each; screen y grows upward.
	/// </summary>
	static readonly SwipeDirection[] Sectors =
	{
		SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.UpLeft,
		SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight
	};

	bool IsPressing;
	SwipeAction CurrentSwipeAction;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			IsPressing = true;
			CurrentSwipeAction = new SwipeAction();
			CurrentSwipeAction.startPosition = Input.mousePosition;
			CurrentSwipeAction.startTime = Time.time;
		}

		if (IsPressing)
		{
			// The furthest the pointer got from the start while held, counting the release point.
			float Distance = Vector2.Distance(CurrentSwipeAction.startPosition, Input.mousePosition);
			CurrentSwipeAction.longestDistance = Mathf.Max(CurrentSwipeAction.longestDistance, Distance);

			if (Input.GetMouseButtonUp(0))
			{
				IsPressing = false;
				Release();
			}
		}
	}

	void Release()
	{
		CurrentSwipeAction.endPosition = Input.mousePosition;
		CurrentSwipeAction.endTime = Time.time;
		CurrentSwipeAction.duration = CurrentSwipeAction.endTime - CurrentSwipeAction.startTime;
		CurrentSwipeAction.longPress = CurrentSwipeAction.duration > LongPressDuration;
		CurrentSwipeAction.rawDirection = CurrentSwipeAction.endPosition - CurrentSwipeAction.startPosition;
		CurrentSwipeAction.distance = CurrentSwipeAction.rawDirection.magnitude;

		if (CurrentSwipeAction.distance < MinSwipeDistance)
		{
			return;
		}

		float Angle = Mathf.Atan2(CurrentSwipeAction.rawDirection.y, CurrentSwipeAction.rawDirection.x) * Mathf.Rad2Deg;
		int Sector = Mathf.RoundToInt(Mathf.Repeat(Angle, 360.0f) / 45.0f) % Sectors.Length;
		CurrentSwipeAction.direction = Sectors[Sector];

		if (onSwipe != null)
		{
			onSwipe(CurrentSwipeAction);
		}
	}
}
