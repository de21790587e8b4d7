// Stand-in for the analytics service (Google Analytics). No network: each event is logged with
// Debug.Log and kept in Events, for tests to read.
using System.Collections.Generic;
using UnityEngine;

public static class Analytics
{
	public static readonly List<(string Category, string Action, string Label, long Value)> Events = new List<(string Category, string Action, string Label, long Value)>();

	public static void LogEvent(string Category, string Action, string Label, long Value)
	{
		Events.Add((Category, Action, Label, Value));
		Debug.Log("Analytics event: " + Category + ", " + Action + ", " + Label + ", " + Value);
	}
}
