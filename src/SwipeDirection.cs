/// <summary>
/// Direction of a swipe, in 45-degree sectors.
/// </summary>
public enum SwipeDirection
{
	Up,
	Down,
	Left,
	Right,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight
}
