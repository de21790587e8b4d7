// Stand-in for TextureScale, the texture resizing helper the game carries (global namespace):
// resizes a texture in place by bilinear sampling of its pixels.
using UnityEngine;

public static class TextureScale
{
	/// <summary>
	/// Resizes tex to newWidth x newHeight. Each new pixel samples the old image at the point its
	/// centre maps to, blending the four nearest old pixels by distance.
	/// </summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		int oldWidth = tex.width;
		int oldHeight = tex.height;
		Color[] oldPixels = tex.GetPixels();
		Color[] newPixels = new Color[newWidth * newHeight];

		if (oldWidth > 0 && oldHeight > 0)
		{
			float ratioX = (float)oldWidth / newWidth;
			float ratioY = (float)oldHeight / newHeight;
			for (int y = 0; y < newHeight; y++)
			{
				float sy = Mathf.Clamp((y + 0.5f) * ratioY - 0.5f, 0f, oldHeight - 1);
				int y0 = Mathf.FloorToInt(sy);
				int y1 = Mathf.Min(y0 + 1, oldHeight - 1);
				float fy = sy - y0;
				for (int x = 0; x < newWidth; x++)
				{
					float sx = Mathf.Clamp((x + 0.5f) * ratioX - 0.5f, 0f, oldWidth - 1);
					int x0 = Mathf.FloorToInt(sx);
					int x1 = Mathf.Min(x0 + 1, oldWidth - 1);
					float fx = sx - x0;

					Color bottom = oldPixels[y0 * oldWidth + x0] * (1f - fx) + oldPixels[y0 * oldWidth + x1] * fx;
					Color top = oldPixels[y1 * oldWidth + x0] * (1f - fx) + oldPixels[y1 * oldWidth + x1] * fx;
					newPixels[y * newWidth + x] = bottom * (1f - fy) + top * fy;
				}
			}
		}

		tex.Reinitialize(newWidth, newHeight);
		tex.SetPixels(newPixels);
		tex.Apply();
	}
}
