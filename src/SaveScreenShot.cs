/*
 * Shows an on-screen button that raises quality and shadow settings, then renders the main camera
 * into off-screen textures of a fixed list of sizes and writes each one as a PNG under a
 * ScreenShots folder. TakeScreenShot does each capture and gets its file path from ScreenShotName.
 * ResizeTexture is a standalone resampler that the button path does not call.
 */
using UnityEngine;
using System;
using System.IO;

public class SaveScreenShot : MonoBehaviour
{
	/// <summary>
	/// Sampling modes for ResizeTexture: copy the nearest source pixel, blend the four surrounding
	/// pixels, or average every source pixel that the destination pixel covers.
	/// </summary>
	public enum ImageFilterMode : int
	{
		Nearest = 0,
		Bilinear = 1,
		Average = 2
	}

	// Use this for initialization
	private void Start ()
	{
	
	}

	private void OnGUI()
	{
		if(GUI.Button(new Rect(10,10,120,30), "Save ScreenShot")){
			QualitySettings.antiAliasing = 8;
			QualitySettings.shadowCascades = 4;
			QualitySettings.shadowDistance = 150;
			QualitySettings.shadowProjection = ShadowProjection.StableFit;
			
			Light[] lstLight = FindObjectsOfType(typeof(Light)) as Light[];
			foreach(Light obj in lstLight){
				obj.shadows = LightShadows.Soft;
			}
			{
				// Create ScreenShot Folder
				System.IO.Directory.CreateDirectory("ScreenShots");
				
				// Screen.currentResolution is read before the batch so the window can be set back
				// to it afterwards, because each capture resizes the window.
				Resolution reso = Screen.currentResolution;
				{
					TakeScreenShot("iOS 3.5-Inch", 960, 640);
					TakeScreenShot("iOS 4.0-Inch", 1136, 640);
					TakeScreenShot("iOS 4.7-Inch", 1334, 750);
					TakeScreenShot("iOS 5.5-Inch", 2208, 1242);
					TakeScreenShot("iOS 5.5-Inch", 2208, 1242);
					TakeScreenShot("iOS iPad", 2048, 1536);
					TakeScreenShot("iOS iPad Pro", 2732, 2048);
					TakeScreenShot("OSX Mac", 2880, 1800);
					TakeScreenShot("Apple TV", 3840, 2160);
					TakeScreenShot("Android Phone", 1280, 720);
					TakeScreenShot("Android Tablet", 1600, 900);
					TakeScreenShot("Android TV", 1920, 1080);
					TakeScreenShot("Android Resource", 1024, 500);
					TakeScreenShot("Android Promo", 180, 120);
					TakeScreenShot("Android Banner TV", 320, 180);
				}
				Screen.SetResolution(reso.width, reso.height,false,60);
			}
		}
	}

	/// <summary>
	/// Creates ScreenShots/&lt;foldername&gt; if needed and returns a path like ScreenShots/Android
	/// TV/Android TV_1920x1080_&lt;timestamp&gt;.png. The timestamp goes down to ten-thousandths of
	/// a second, so captures made at different moments get different names.
	/// </summary>
	public static string ScreenShotName(string foldername, int width, int height) {
		// Create Folder
		System.IO.Directory.CreateDirectory("ScreenShots/" + foldername);
		return string.Format("ScreenShots/{0}/{1}_{2}x{3}_{4}.png",
		                     foldername,
		                     foldername,
		                     width, 
		                     height, 
		                     System.DateTime.Now.ToString("yyyy-MM-dd___HH-mm-ss.ffff"));
	}

	/// <summary>
	/// Renders Camera.main once into a width x height RenderTexture with 8x MSAA, copies the result
	/// into a Texture2D through RenderTexture.active, and saves it as a PNG. The camera target and
	/// the active texture are reset before the temporaries are destroyed, so later frames draw to
	/// the screen again.
	/// </summary>
	public void TakeScreenShot (string foldername, int width, int height) {
		Camera.main.clearStencilAfterLightingPass = true;
		RenderTexture rt = new RenderTexture(width, height, 24);
		rt.anisoLevel = 16;
		rt.antiAliasing = 8;
		Camera.main.targetTexture = rt;
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, true);
		Camera.main.Render();  
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
		// The window is resized only after the pixels have been read, so the resize does not
		// affect this image.
		Screen.SetResolution(width, height,false,10);
		string filename = ScreenShotName(foldername, width, height);
		System.IO.File.WriteAllBytes(filename, bytes);
	}

	/// <summary>
	/// Builds a new RGBA32 texture of newWidth x newHeight from mip level 0 of pSource, which must
	/// be readable for GetPixels. Destination pixel i maps to column i % newWidth and row i /
	/// newWidth, scaled into source coordinates. For example, when shrinking 4x4 to 2x2,
	/// destination (1,1) maps to source (2,2).
	/// </summary>
	public static Texture2D ResizeTexture (Texture2D pSource, ImageFilterMode pFilterMode, int newWidth, int newHeight)
	{       
		/*** Get All the source pixels ***/
		Color[] aSourceColor = pSource.GetPixels(0);
		Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);
		
		// Calculate New Size
		float xWidth = newWidth;
		float yHeight = newHeight;
		
		// Make New
		Texture2D oNewTex = new Texture2D((int)xWidth, (int)yHeight, TextureFormat.RGBA32, false);
		
		/*** Make destination array ***/
		int xLength = (int)xWidth * (int)yHeight;
		Color[] aColor = new Color[xLength];
		
		// This is the number of source pixels per destination pixel along each axis, e.g. 4 / 2 =
		// 2 when halving. Only Average uses it.
		Vector2 vPixelSize = new Vector2(vSourceSize.x / xWidth, vSourceSize.y / yHeight);
		
		/*** Loop through destination pixels and process ***/
		Vector2 vCenter = new Vector2();
		for (int i = 0; i < xLength; i++) {
			/*** Figure out x&y ***/
			float xX = (float)i % xWidth;
			float xY = Mathf.Floor((float)i / xWidth);
			
			/*** Calculate Center ***/
			vCenter.x = (xX / xWidth) * vSourceSize.x;
			vCenter.y = (xY / yHeight) * vSourceSize.y;
			
			/*** Do Based on mode ***/
			//*** Nearest neighbour (testing)
			if (pFilterMode == ImageFilterMode.Nearest) {
				// Rounding is kept within the source's last column and row.
				vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
				vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);
				
				/*** Calculate source index ***/
				int xSourceIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);
				
				/*** Copy Pixel ***/
				aColor[i] = aSourceColor[xSourceIndex];
			} else if (pFilterMode == ImageFilterMode.Bilinear) {
				//*** Bilinear
				vCenter.x = Mathf.Min(vCenter.x, vSourceSize.x - 1);
				vCenter.y = Mathf.Min(vCenter.y, vSourceSize.y - 1);
				// The fractional parts are the blend weights: a center x of 2.25 mixes columns 2
				// and 3 at 0.25 toward column 3.
				float xXOffset = vCenter.x - Mathf.Floor(vCenter.x);
				float xYOffset = vCenter.y - Mathf.Floor(vCenter.y);
				int xIndexTL = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
				int xIndexTR = (int)((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Ceil(vCenter.x));
				int xIndexBL = (int)((Mathf.Ceil(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
				int xIndexBR = (int)((Mathf.Ceil(vCenter.y) * vSourceSize.x) + Mathf.Ceil(vCenter.x));
				
				aColor[i] = Color.Lerp(
					Color.Lerp(aSourceColor[xIndexTL], aSourceColor[xIndexTR], xXOffset),
					Color.Lerp(aSourceColor[xIndexBL], aSourceColor[xIndexBR], xXOffset),
					xYOffset);
			} else if (pFilterMode == ImageFilterMode.Average) {
				//*** Average
				/*** Calculate grid around point ***/
				int xXFrom = (int)Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
				// The window spans half a step on each side of the center and is clipped to the
				// source edges. For example, center 2 with step 2 gives From 1 and an exclusive To
				// of 3, so columns 1 and 2 are averaged.
				int xXTo = (int)Mathf.Min(Mathf.Ceil(vCenter.x + (vPixelSize.x * 0.5f)), vSourceSize.x);
				int xYFrom = (int)Mathf.Max(Mathf.Floor(vCenter.y - (vPixelSize.y * 0.5f)), 0);
				int xYTo = (int)Mathf.Min(Mathf.Ceil(vCenter.y + (vPixelSize.y * 0.5f)), vSourceSize.y);
				
				/*** Loop and accumulate ***/
				Color oColorTemp = new Color();
				float xGridCount = 0;
				for (int iy = xYFrom; iy < xYTo; iy++) {
					for (int ix = xXFrom; ix < xXTo; ix++) {
						/*** Get Color ***/
						oColorTemp += aSourceColor[(int)(((float)iy * vSourceSize.x) + ix)];
						
						/*** Sum ***/
						xGridCount++;
					}
				}
				
				/*** Average Color ***/
				aColor[i] = oColorTemp / xGridCount;
			}
		}
		
		/*** Set Pixels ***/
		oNewTex.SetPixels(aColor);
		oNewTex.Apply();
		
		/*** Return ***/
		return oNewTex;
	}
}
