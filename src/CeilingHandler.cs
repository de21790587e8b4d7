/*
 * When a collider tagged Ground enters this trigger, searches that ground's children for
 * grandchildren named Cover. Each Cover is shown or hidden according to IsCeilingVisible and given
 * the mesh of CeilingModels[CeilingModelIndex].
 */
using UnityEngine;

public class CeilingHandler : MonoBehaviour
{
	public MeshFilter[] CeilingModels;
	[System.NonSerialized] public bool IsCeilingVisible;
	[System.NonSerialized] public int CeilingModelIndex;

	public int GetCeilingModelsCount ()
	{
		return CeilingModels.Length;
	}

	void OnTriggerEnter (Collider Other)
	{
		GameObject go = Other.gameObject;
		if (go.tag == "Ground") {
			for (int i = 0; i < go.transform.childCount; i ++) {
				GameObject child = go.transform.GetChild (i).gameObject;
				if (child) {
					for (int j = 0; j < child.transform.childCount; j ++) {
						GameObject grandChild = child.transform.GetChild (j).gameObject;
						if (grandChild && grandChild.name == "Cover") {
							grandChild.SetActive (IsCeilingVisible);
							MeshFilter M = grandChild.GetComponent <MeshFilter> ();
							if (M) {
								// CeilingModelIndex must lie within the range of CeilingModels,
								// whose size GetCeilingModelsCount reports.
								M.sharedMesh = CeilingModels [CeilingModelIndex].sharedMesh;
							}
							// Only the first Cover under each child is updated, and then the
							// search moves on to the next child.
							break;
						}
					}
				}
			}
		}
	}
}
