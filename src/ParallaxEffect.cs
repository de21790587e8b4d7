using UnityEngine;

/// <summary>
/// Scrolls the renderer's texture by Speed per second, wrapping the offset between 0 and 1.
/// </summary>
public class ParallaxEffect : MonoBehaviour
{
	public Vector2 Speed;

	Material Mat;

	void Update()
	{
		if (GetMaterial())
		{
			Vector2 Offset = Mat.mainTextureOffset + Speed * Time.deltaTime;
			Offset.x = Mathf.Repeat(Offset.x, 1.0f);
			Offset.y = Mathf.Repeat(Offset.y, 1.0f);
			Mat.mainTextureOffset = Offset;
		}
	}

	public void Reset()
	{
		if (GetMaterial())
		{
			Mat.mainTextureOffset = Vector2.zero;
		}
	}

	/// <summary>
	/// The renderer's own material copy, taken once.
	/// </summary>
	Material GetMaterial()
	{
		if (!Mat)
		{
			Renderer R = GetComponent<Renderer>();
			if (R)
			{
				Mat = R.material;
			}
		}
		return Mat;
	}
}
