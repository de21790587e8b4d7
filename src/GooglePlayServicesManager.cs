using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports achievements to Play Games services through Social.
/// </summary>
public static class GooglePlayServicesManager
{
	/// <summary>
	/// Progress of one step of an incremental achievement, in percent.
	/// </summary>
	const double IncrementalStep = 1.0;

	/// <summary>
	/// Progress is reported as a total, so the steps taken this run are summed per achievement.
	/// </summary>
	static Dictionary<string, double> IncrementalProgress = new Dictionary<string, double>();

	/// <summary>
	/// Reports the achievement complete, or one more step of it when it is incremental.
	/// </summary>
	public static void UnlockAchievement(string ID, bool IsIncremental)
	{
		double Progress = 100.0;
		if (IsIncremental)
		{
			double Current;
			IncrementalProgress.TryGetValue(ID, out Current);
			Progress = System.Math.Min(Current + IncrementalStep, 100.0);
			IncrementalProgress[ID] = Progress;
		}

		Social.ReportProgress(ID, Progress, (bool Success) =>
		{
			if (Success)
			{
				Debug.Log("Achievement " + ID + " reported at " + Progress + "%");
			}
			else
			{
				Debug.LogWarning("Achievement " + ID + " could not be reported");
			}
		});
	}
}
