/*
 * Shows an on-screen button that raises quality and shadow settings, makes every light cast soft
 * shadows and saves a 3840×2160 PNG built from the main camera's child cameras. TakeScreenShot
 * renders each camera after the first into its own RenderTexture, reads the pixels back and copies
 * the non-black ones over a shared buffer, so later cameras overwrite earlier ones. ScreenShotName
 * creates the folder and a timestamped path, which TakeScreenShot then changes before writing.
 * ResizeTexture is a separate routine that samples a texture into a new size by nearest, bilinear
 * or box-average filtering.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class SaveScreenShotAvioes : MonoBehaviour {

    void OnGUI () {
        if (GUI.Button (new Rect (10, 10, 120, 30), "Save ScreenShot")) {
            
            QualitySettings.antiAliasing = 8;
            
            QualitySettings.shadowCascades = 4;
            QualitySettings.shadowDistance = 150f;
            QualitySettings.shadowProjection = ShadowProjection.StableFit;

            Light[] lights = FindObjectsOfType( typeof ( Light )) as Light[];
            
            foreach(Light l in lights)
            {
                l.shadows = LightShadows.Soft;
            }
            
      
            Directory.CreateDirectory("ScreenShots");
            // Saved before TakeScreenShot changes the screen resolution, then restored below in
            // windowed mode at 60 Hz.
            Resolution resolution = Screen.currentResolution;
            TakeScreenShot("Apple TV", 3840, 2160);
            Screen.SetResolution(resolution.width, resolution.height, false, 60);
        }
    }

    public static string ScreenShotName(string foldername, int width, int height) {
        Directory.CreateDirectory("ScreenShots/" + foldername);
        // The path repeats the folder name, then the size, then a timestamp down to
        // ten-thousandths of a second.
        return string.Format("ScreenShots/{0}/{1}_{2}x{3}_{4}.png",
                             foldername,
                             foldername,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd___HH-mm-ss.ffff"));
    }
    
    public void TakeScreenShot(string foldername, int width, int height) {
        
        //Pega todas as cameras
        Camera[] cams = Camera.main.gameObject.GetComponentsInChildren<Camera>();
        byte[] bytes = null;
        Texture2D principal = new Texture2D(width, height, TextureFormat.RGB24, true);
        // Starts as the new texture's own pixels; only entries that a camera overwrites change.
        Color[] colorsPrincipal = principal.GetPixels();

        // GetComponentsInChildren also returns the main camera's own component, listed first, so
        // starting at 1 leaves it out.
        for (int i = 1; i < cams.Length; i++) {
            cams[i].clearStencilAfterLightingPass = true;
            
            RenderTexture renderTexture = new RenderTexture(width, height, 24);
            renderTexture.anisoLevel = 16;
            renderTexture.antiAliasing = 8;
           

            cams[i].targetTexture = renderTexture;
          
            
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, true);
            cams[i].Render();
            
            // ReadPixels reads from the active RenderTexture, so it must be set before the read
            // and cleared after it.
            RenderTexture.active = renderTexture;

            texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            cams[i].targetTexture = null;
            RenderTexture.active = null;
            Destroy(renderTexture);
            
            // Runs once per camera, switching the screen to the shot size at 10 Hz until OnGUI
            // restores it.
            Screen.SetResolution (width, height, false, 10);
            
            Color[] colors = texture.GetPixels();
            Destroy(texture);
            
            for (int j = 0; j < colors.Length; j++) {
                // A pixel is copied only if all three channels are nonzero. Pure red (1,0,0)
                // counts as empty and keeps the earlier value.
                if (colors[j].r != 0 && colors[j].g != 0 && colors[j].b != 0) {
                    colorsPrincipal[j] = colors[j];
                }
            }
        }
        principal.SetPixels(colorsPrincipal);
        
        bytes = principal.EncodeToPNG();
        Destroy(principal);
        string sfile1 = ScreenShotName(foldername, width, height);
        
        // Keeps only the text before the first '.', which drops the timestamp's fraction:
        // "..._HH-mm-ss.ffff.png" becomes "..._HH-mm-ss-0.png". A dot in foldername would cut the
        // path even earlier.
        string sfile2 = sfile1.Split('.')[0] + "-"+0+".png";
           
        File.WriteAllBytes(sfile2, bytes);
        
    }
  
    public enum ImageFilterMode : int {
		Nearest = 0,
		Bilinear = 1,
		Average = 2
	}
    
    
	/// <summary>
	/// Works on mip 0 in row-major order. Each destination pixel i maps to column i % newWidth and
	/// row floor(i / newWidth), and its source point is the same fraction of the source size.
	/// </summary>
	public static Texture2D ResizeTexture(Texture2D pSource, ImageFilterMode pFilterMode, int newWidth, int newHeight)
	{
		//*** Variables
		int i;
		
		//*** Get All the source pixels
		Color[] aSourceColor = pSource.GetPixels(0); 
		Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

		//*** Calculate New Size
		float xWidth	= newWidth;
		float xHeight	= newHeight;
		
		//*** Make New
		Texture2D oNewTex = new Texture2D((int)xWidth, (int)xHeight, TextureFormat.RGBA32, false);

		//*** Make destination array
		int xLength = (int)xWidth*(int)xHeight;
		Color[] aColor = new Color[xLength];

		// Source pixels per destination pixel, for example 4 when going from 512 to 128. Only
		// Average uses it.
		Vector2 vPixelSize = new Vector2(vSourceSize.x / xWidth, vSourceSize.y / xHeight);
		
		//*** Loop through destination pixels and process
		Vector2 vCenter = new Vector2();
		for(i=0; i<xLength; i++) {
			
			//*** Figure out x&y
			float xX = (float)i % xWidth;
			// With newWidth 128, i = 300 gives column 44 and row 2.
			float xY = Mathf.Floor((float)i / xWidth);
				
			//*** Calculate Center
			vCenter.x = (xX / xWidth) * vSourceSize.x;
			// This is the source point for the pixel's corner, not its centre. Column 44 of 128
			// over a 512-wide source gives x 176.
			vCenter.y = (xY / xHeight) * vSourceSize.y;
				
			//*** Do Based on mode
			//*** Nearest neighbour (testing)
			if(pFilterMode == ImageFilterMode.Nearest) {
					
				//*** Nearest neighbour (testing)
				vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
				// Rounding is kept within the source's last column and row.
				vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);
				
					
				//*** Calculate source index
				int xSourceIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);

				//*** Copy Pixel
				aColor[i] = aSourceColor[xSourceIndex];
			}
				
			//*** Bilinear
			else if(pFilterMode == ImageFilterMode.Bilinear) {
				
				//*** Get Ratios
				vCenter.x = Mathf.Min(vCenter.x, vSourceSize.x - 1);
				// Clamped so that Ceil below cannot step past the last column or row.
				vCenter.y = Mathf.Min(vCenter.y, vSourceSize.y - 1);
				// The fractional parts are the blend weights. At x 176.25 the right-hand neighbour
				// gets 25%.
				float xRatioX = vCenter.x - Mathf.Floor(vCenter.x);
				float xRatioY = vCenter.y - Mathf.Floor(vCenter.y);
			
				//*** Get Pixel index's
				int xIndexTL = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
				int xIndexTR = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Ceil(vCenter.x));
				int xIndexBL = (int)((Mathf.Ceil(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
				int xIndexBR = (int)((Mathf.Ceil(vCenter.y) * vSourceSize.x) + Mathf.Ceil(vCenter.x));
			
				//*** Calculate Color
				aColor[i] = Color.Lerp(
					Color.Lerp(aSourceColor[xIndexTL], aSourceColor[xIndexTR], xRatioX),
					Color.Lerp(aSourceColor[xIndexBL], aSourceColor[xIndexBR], xRatioX),
					xRatioY
				);
			}
				
			//*** Average
			else if(pFilterMode == ImageFilterMode.Average) {
					
				//*** Calculate grid around point
				int xXFrom		= (int)Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
				// The box reaches half a destination pixel to each side and is clipped to the
				// source. At x 176 with size 4 it covers columns 174–177, because the To bound is
				// exclusive.
				int xXTo		= (int)Mathf.Min(Mathf.Ceil(vCenter.x + (vPixelSize.x * 0.5f)), vSourceSize.x);
				int xYFrom		= (int)Mathf.Max(Mathf.Floor(vCenter.y - (vPixelSize.y * 0.5f)), 0);
				int xYTo		= (int)Mathf.Min(Mathf.Ceil(vCenter.y + (vPixelSize.y * 0.5f)), vSourceSize.y);

				//*** Loop and accumulate
				Color oColorTemp = new Color();
				// Counts the pixels actually summed, so clipped boxes at the edges still average
				// correctly.
				float xGridCount = 0;
				for(int iy=xYFrom; iy<xYTo; iy++) {
					for(int ix=xXFrom; ix<xXTo; ix++) {
						
						//*** Get Color
						oColorTemp += aSourceColor[(int)(((float)iy * vSourceSize.x) + ix)];
				
						//*** Sum
						xGridCount++;
					}
				}
				
				//*** Average Color
				aColor[i] = oColorTemp / xGridCount;
			}

		}
		
		//*** Set Pixels
		oNewTex.SetPixels(aColor);
		// Uploads the pixels so the returned texture can be drawn.
		oNewTex.Apply();

		//*** Return
		return oNewTex;
	}
}
