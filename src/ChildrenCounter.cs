/*
 * At start, counts all descendants of this object recursively and logs the total. For example, two
 * children with three children each give 8.
 */
using UnityEngine;

public class ChildrenCounter : MonoBehaviour
{
	int Count;

	void Start ()
	{
		CalculateChildrenCount (transform);
		Debug.Log ("GameObject: " + gameObject.name + ", Children Count: " + Count);
	}

	void CalculateChildrenCount (Transform T)
	{
		Count += T.childCount;
		for (int i = 0; i < T.childCount; i++) {
			CalculateChildrenCount (T.GetChild (i));
		}
	}
}
