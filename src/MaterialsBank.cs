using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gathers, once each, the shared CurvedWorld materials of the scene's renderers.
/// </summary>
public class MaterialsBank
{
	List<Material> Materials = new List<Material>();

	/// <summary>
	/// Rebuilds the list from the renderers in the scene now.
	/// </summary>
	public void GetAllMaterialsForEnvironment()
	{
		Materials.Clear();
		Renderer[] Renderers = Object.FindObjectsOfType<Renderer>();
		for (int i = 0; i < Renderers.Length; i++)
		{
			foreach (Material Mat in Renderers[i].sharedMaterials)
			{
				if (Mat != null && Mat.shader != null && Mat.shader.name != null && Mat.shader.name.Contains("CurvedWorld") && !Materials.Contains(Mat))
				{
					Materials.Add(Mat);
				}
			}
		}
	}

	public List<Material> GetMaterials()
	{
		return Materials;
	}
}
