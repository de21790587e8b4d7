/*
 * Value type holding one swipe's direction, positions, timing, distances and long-press flag;
 * ToString gives a one-line summary of some of them.
 */
using UnityEngine;

/// <summary> 
/// Swipe data.
/// </summary>
public struct SwipeAction
{
	public SwipeDirection direction;
	public Vector2 rawDirection;
	public Vector2 startPosition;
	public Vector2 endPosition;
	public float startTime;
	public float endTime;
	public float duration;
	public bool longPress;
	public float distance;
	public float longestDistance;

	public override string ToString()
	{
		// Duration prints to two decimals, so 0.456 shows as 0.46s.
		return string.Format("[SwipeAction: {0}, From {1}, To {2}, Delta {3}, Time {4:0.00}s]", direction, startPosition, endPosition, rawDirection, duration);
	}
}
