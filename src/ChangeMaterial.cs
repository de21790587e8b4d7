/*
 * At start, puts material M into every material slot of the MeshRenderers on direct children.
 * Deeper descendants and this object's own renderer keep their materials.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{	
	public Material M;
		
	// Use this for initialization
	void Start ()
	{
		if (M) {
			for (int i = 0; i < transform.childCount; i++) {
				GameObject child = transform.GetChild (i).gameObject;
				if (child) {
					MeshRenderer MR = child.GetComponent <MeshRenderer> ();
					if (MR) {
						MR.sharedMaterial = M;
						Material[] materials = MR.sharedMaterials;
						// Every slot is overwritten, not only the first, so meshes with several
						// materials use M throughout.
						for (int j = 0; j < materials.Length; j++) {
							materials [j] = M;
						}
						MR.sharedMaterials = materials;
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
