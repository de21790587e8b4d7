using UnityEngine;

/// <summary>
/// Shows a vehicle's rank as stars: the first rank stars are shown and the rest hidden.
/// </summary>
public class RankingStarsHandler : MonoBehaviour
{
	public GameObject[] Stars;

	public void UpdateVisual(int Rank)
	{
		for (int i = 0; i < Stars.Length; i++)
		{
			if (Stars[i])
			{
				Stars[i].SetActive(i < Rank);
			}
		}
	}
}
