/*
 * Captures the rendered screen, shrinks it to fit within maxScreenShotSizeWidth by
 * maxScreenShotSizeHeight, stamps a logo and optionally a score drawn from digit textures at the
 * positions named by the static strings, and writes the result as PNG. TakeScreenShot is a
 * coroutine that must be run with StartCoroutine, and it reads its settings from the static fields
 * when it runs. GetImagePath creates the Screenshots folder under persistentDataPath and returns a
 * fixed file name, so each capture overwrites the last; RemoveScreenShots deletes that folder.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class ScreenShotManager{

	public static string logoPositionX = "Left";
	public static string logoPositionY = "Bottom";
	public static string scorePositionX = "Center";
	public static string scorePositionY = "Top";

	public static string score = "000000";

	public static float sizeLogoFactor = 0.5f;
	public static float sizeScoreFactor = 0.1f;
	public static int maxScreenShotSizeWidth = 400;
	public static int maxScreenShotSizeHeight = 700;
	/// <summary>
	/// Cleared at the end of TakeScreenShot; nothing in this class sets it true.
	/// </summary>
	public static bool isTakeScreenShotProcessing = false;

    public static string GetImagePath()
    {
        if (!Directory.Exists(Path.Combine(Application.persistentDataPath, "Screenshots")))
        {
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Screenshots"));
        }
        return Path.Combine(Path.Combine(Application.persistentDataPath, "Screenshots"), "screenshot0.png");
    }

	private static void TextureResize(Texture2D texture, Texture2D parentTexture, float widthFactor, float heightFactor){
		int widthResized = Mathf.RoundToInt(parentTexture.width*widthFactor);
		int heightResized = Mathf.RoundToInt(parentTexture.width*heightFactor);
		TextureScale.Bilinear (texture, widthResized, heightResized);
	}
	/// <summary>
	/// Fits width by height inside the max box while keeping the aspect ratio, with integer
	/// division truncating. Example: 1080x1920 into 400x700 is portrait, so height becomes 700 and
	/// width 1080*700/1920 = 393; 1920x1080 gives width 400 and height 225. Square input takes the
	/// smaller max for both sides.
	/// </summary>
	private static int[] calculateDimensions(int width, int height, int maxwidth, int maxheight){
		int tempwidth = 0;
		int tempheight = 0;
		if(width != height){
			if(width>height){
				tempwidth = maxwidth;
				tempheight = tempwidth * height / width;
				if(tempheight > maxheight){
					tempheight = maxheight;
					tempwidth = width * tempheight / height;
				}
			} else {
				tempheight = maxheight;
				tempwidth = width * tempheight / height;
				if(tempwidth > maxwidth){
					tempwidth = maxwidth;
					tempheight = tempwidth * height / width;
				}
			}
		} else {
			tempwidth = tempheight = Mathf.Min(maxheight, maxwidth);
		}
		return (new int[2] { tempwidth,tempheight});
	}

	/// <summary>
	/// Blends additively: the logo colour weighted by its alpha is added to the background and
	/// clamped at 1, and the result is opaque. Example: background red 0.8 plus logo red 0.6 at
	/// alpha 0.5 gives 1.1, clamped to 1.
	/// </summary>
	private static Color FixeLogoAlphaColor(Color bgPixel, Color logoPixel){
		return new Color ()
		{
			a = 1,
			r = Mathf.Min(bgPixel.r + (logoPixel.r * logoPixel.a), 1),
			g = Mathf.Min(bgPixel.g + (logoPixel.g * logoPixel.a), 1),
			b = Mathf.Min(bgPixel.b + (logoPixel.b * logoPixel.a), 1)
		};
	}

	public static IEnumerator TakeScreenShot(string imgPath, Texture2D logoTextureRef, Texture2D[] numbersTexture){

		// Waits until the frame has been rendered, since ReadPixels copies from the current render
		// target.
		yield return new WaitForEndOfFrame();
		// Copies the logo into a new texture so the resize below does not change the referenced
		// asset.
		Texture2D logoTexture = new Texture2D (logoTextureRef.width,logoTextureRef.height,TextureFormat.ARGB32,true);
		logoTexture.SetPixels (logoTextureRef.GetPixels());
		
		Texture2D screenTexture = new Texture2D (Screen.width, Screen.height,TextureFormat.ARGB32, true);
		screenTexture.ReadPixels (new Rect (0f, 0f, Screen.width, Screen.height), 0, 0);
		

		int[] maxScreenShotSize = ScreenShotManager.calculateDimensions (screenTexture.width, screenTexture.height,maxScreenShotSizeWidth,maxScreenShotSizeHeight);
		TextureScale.Bilinear (screenTexture, maxScreenShotSize [0], maxScreenShotSize [1]);
		
		// The logo's width becomes sizeLogoFactor of the scaled screen's width, so 0.5 on a
		// 400-wide capture gives 200.
		TextureResize (logoTexture, screenTexture, sizeLogoFactor, sizeLogoFactor);

		// A value other than Top, Middle or Bottom leaves 0, the bottom edge; the X placement
		// below likewise falls back to the left edge.
		int logoPositionStartPixelY = 0;
		if(logoPositionY.Equals("Top")){
			logoPositionStartPixelY = screenTexture.height - logoTexture.height;
		} else if(logoPositionY.Equals("Middle")){
			logoPositionStartPixelY = Mathf.CeilToInt((screenTexture.height/2) - (logoTexture.height/2));
		} else if(logoPositionY.Equals("Bottom")){
			logoPositionStartPixelY = 0;
		}

		int logoPositionStartPixelX = 0;
		if(logoPositionX.Equals("Left")){
			logoPositionStartPixelX = 0;
		} else if(logoPositionX.Equals("Center")){
			logoPositionStartPixelX = Mathf.CeilToInt((screenTexture.width/2) - (logoTexture.width/2));
		} else if(logoPositionX.Equals("Right")){
			logoPositionStartPixelX = screenTexture.width - logoTexture.width;
		}

		for(int x = 0;x<logoTexture.width;x++){
			for(int y = 0;y<logoTexture.height;y++){
				Color logoPixel = logoTexture.GetPixel(x, y);
				// Opaque logo pixels replace the screen pixel, partly transparent ones are
				// blended, and fully transparent ones leave the screen untouched.
				if(logoPixel.a == 1){
					screenTexture.SetPixel(x+logoPositionStartPixelX,y+logoPositionStartPixelY,logoPixel);
				} else if(logoPixel.a > 0){
					Color bgPixel = screenTexture.GetPixel(x+logoPositionStartPixelX,y+logoPositionStartPixelY);
					screenTexture.SetPixel(x+logoPositionStartPixelX,y+logoPositionStartPixelY,FixeLogoAlphaColor(bgPixel, logoPixel));
				}
			}
		}
			
		if(numbersTexture != null){
			// Each character of score is parsed as a digit and indexes numbersTexture, so score
			// must hold only digits, and every digit texture is read at the size of entry 0.
			Texture2D scoreAllTexture = new Texture2D (numbersTexture[0].width*score.Length, numbersTexture[0].height,TextureFormat.ARGB32, true);
			int scoreNextPositionX = 0;
			for(int i = 0; i < score.Length; i++){
				for(int x = 0;x<numbersTexture[0].width;x++){
					for(int y = 0;y<numbersTexture[0].height;y++){
						Color numberPixel = numbersTexture[int.Parse(score[i].ToString())].GetPixel(x, y);
						if(numberPixel.a != 0){
							scoreAllTexture.SetPixel(x + scoreNextPositionX, y,numberPixel);
						}
					}
				}
				scoreNextPositionX += numbersTexture[0].width;
			}

			float heightScoreFactor = sizeScoreFactor;
			// Width scales with the digit count so each digit gets sizeScoreFactor of the screen
			// width: six digits at 0.1 make the strip 0.6 of it.
			float widthScoreFactor = heightScoreFactor * score.Length;
			TextureResize(scoreAllTexture, screenTexture, widthScoreFactor, heightScoreFactor);
		
			int scoreStartPositionY = 0;
			if(scorePositionY.Equals("Top")){
				scoreStartPositionY = screenTexture.height - scoreAllTexture.height;
			} else if(scorePositionY.Equals("Middle")){
				scoreStartPositionY = Mathf.CeilToInt((screenTexture.height/2) - (scoreAllTexture.height/2));
			} else if(scorePositionY.Equals("Bottom")){
				scoreStartPositionY = 0;
			}
		
			int scoreStartPositionX = 0;
			if(scorePositionX.Equals("Left")){
				scoreStartPositionX = 0;
			} else if(scorePositionX.Equals("Center")){
				scoreStartPositionX = Mathf.CeilToInt((screenTexture.width/2) - (scoreAllTexture.width/2));
			} else if(scorePositionX.Equals("Right")){
				scoreStartPositionX = screenTexture.width - scoreAllTexture.width;
			}
		
			for(int x = 0;x<scoreAllTexture.width;x++){
				for(int y = 0;y<scoreAllTexture.height;y++){
					Color scorePixel = scoreAllTexture.GetPixel(x, y);
					// Score pixels overwrite the screen directly with no blending, transparent
					// ones included.
					screenTexture.SetPixel(x+ scoreStartPositionX,y+scoreStartPositionY,scorePixel);
				}
			}
			Object.Destroy (scoreAllTexture);
		}
			
		// Commits the SetPixel edits before encoding; the temporary textures are destroyed after
		// the file is written.
		screenTexture.Apply ();
		byte[] dataToSave = screenTexture.EncodeToPNG();
		File.WriteAllBytes (imgPath, dataToSave);
		Object.Destroy (logoTexture);
		Object.Destroy (screenTexture);
		isTakeScreenShotProcessing = false;
	}

	public static void ShareImage(string ImagePath, string Message)
	{
		AppMessageManager.Send("Subject", Message, ImagePath, "png");
	}


    public static bool RemoveScreenShots()
    {
        string path = Path.Combine(Application.persistentDataPath, "Screenshots");
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
        return true;
    }
}
