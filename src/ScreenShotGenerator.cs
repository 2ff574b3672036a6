/*
 * Cycles through the airplanes prefabs one at a time and renders a PNG thumbnail of each.
 * CreateAirplane spawns the prefab at index count and freezes physics. ProcessAirplane hides the
 * gear, blinking lights, shadow and built-in camera, and rescales the model for previews.
 * SaveScreenShot frames and captures the aircraft, destroys it, and schedules the next index. The
 * main camera's name picks the mode: "AirplanePreviews" gives 2048x1024 shots, and any other name
 * gives 444x238 shots sized from mesh bounds.
 */
using UnityEngine;
using System;

public class ScreenShotGenerator : MonoBehaviour {

	public enum ImageFilterMode : int {
		Nearest = 0,
		Bilinear = 1,
		Average = 2
	}

	public GameObject[] airplanes;
	private GameObject obj;

	/// <summary>
	/// Index into airplanes of the aircraft being processed. Only SaveScreenShot advances it, and
	/// it stops at the last index.
	/// </summary>
	private int count;
	
	private void Start () {
		CreateAirplane ();
	}

	private void CreateAirplane () {
		Camera.main.GetComponent<AudioListener> ().enabled = false;
		// count starts at 0, so an empty or unset airplanes array makes this line throw on the
		// first call.
		obj = Instantiate (airplanes[count]) as GameObject;
		obj.GetComponent<Rigidbody> ().isKinematic = true;
		// Every Rigidbody in the scene, not just the new aircraft's, is made kinematic, so nothing
		// moves before the capture.
		Rigidbody[] lstRigidbody = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
		for (int i = 0; i < lstRigidbody.Length; i++) {
			lstRigidbody [i].isKinematic = true;
		}

		Invoke ("ProcessAirplane", 0.1f);
	}

	private void ProcessAirplane () {
		Camera.main.GetComponent<AudioListener> ().enabled = true;
		// The prefab root needs a GearManager; otherwise gear is null and the next call throws.
		GearManager gear = obj.GetComponent<GearManager> ();
		gear.CloseGearNow ();

		if (FindObjectOfType<ShadowManager> () != null) {
			FindObjectOfType<ShadowManager> ().gameObject.SetActive (false);
		}

		LightBlinking[] lstBlinking = obj.GetComponentsInChildren<LightBlinking> ();
		foreach (LightBlinking light in lstBlinking) {
			light.gameObject.SetActive (false);
		}

		obj.GetComponentInChildren<GameCamera> ().gameObject.SetActive (false);

		// The scene must hold an AircraftInfo, because info is dereferenced without a check.
		AircraftInfo info = FindObjectOfType (typeof(AircraftInfo)) as AircraftInfo;
		// Preview scaling stacks: a factor by aircraftType, then factors by name substring. A
		// Fighter named with "fighter" ends at 2 x 0.75 = 1.5 times its scale, and a Jato named
		// with "leerjet" at 0.5 x 3 = 1.5.
		if (Camera.main.name == "AirplanePreviews") {
			if (info.aircraftType == AircraftBuilder.AircraftPadrao.Fighter) {
				obj.transform.localScale *= 2.0f;
			} else if (info.aircraftType == AircraftBuilder.AircraftPadrao.WW2) {
				obj.transform.localScale *= 2.0f;
				obj.transform.localEulerAngles = new Vector3 (3.5f, 0.0f, 0.0f);
			} else if (info.aircraftType == AircraftBuilder.AircraftPadrao.Cessna) {
				obj.transform.localScale *= 2.0f;
			} else if (info.aircraftType == AircraftBuilder.AircraftPadrao.Jato) {
				obj.transform.localScale /= 2.0f;
			}

			// Only the first matching substring in this chain applies. The fighter, brazil and 777
			// checks below are independent and can all stack.
			if (obj.name.Contains ("drone")) {
				obj.transform.localScale *= 4.0f;
			} else if (obj.name.Contains ("leerjet")) {
				obj.transform.localScale *= 3.0f;
			} else if (obj.name.Contains ("foker")) {
				obj.transform.localScale *= 1.0f;
			} else if (obj.name.Contains ("richtofe")) {
				obj.transform.localScale *= 1.0f;
			}

			if (obj.name.Contains ("fighter")) {
				obj.transform.localScale *= 0.75f;
			}

			if (obj.name.Contains ("brazil")) {
				obj.transform.localScale *= 2.0f;
			}

			if(obj.name.Contains("777")) {
				obj.transform.localScale *= 0.75f;
			}
		}

		Invoke ("SaveScreenShot", 0.65f);
	}

	private void SaveScreenShot () {
		// p_scale becomes the largest bounds height or depth among all MeshRenderers in the scene,
		// or the largest SkinnedMeshRenderer height if that is bigger. It stays 0 when there are
		// no renderers; a mesh 3 high and 12 deep gives 12.
		float p_scale = 0.0f;
		MeshRenderer[] lstMesh = FindObjectsOfType<MeshRenderer>();
		if(lstMesh.Length > 0) {
			p_scale = lstMesh [0].bounds.size.y;
			foreach(MeshRenderer mesh  in lstMesh) {
				if(mesh.bounds.size.y > p_scale) {
					p_scale = mesh.bounds.size.y;
				}
			}
			foreach(MeshRenderer mesh  in lstMesh) {
				if(mesh.bounds.size.z > p_scale) {
					p_scale = mesh.bounds.size.z;
				}
			}
		}
		SkinnedMeshRenderer[] lstSkinnedMesh = FindObjectsOfType<SkinnedMeshRenderer>();
		if(lstSkinnedMesh.Length > 0) {
			foreach(SkinnedMeshRenderer mesh  in lstSkinnedMesh) {
				if(mesh.bounds.size.y > p_scale) {
					p_scale = mesh.bounds.size.y;
				}
			}
		}

		GameObject[] lstAllObject = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		AircraftInfo info = FindObjectOfType (typeof(AircraftInfo)) as AircraftInfo;
		// Menu mode only: every object whose name contains the pivot marker aims the camera and
		// applies a type-specific move of the aircraft and division of p_scale.
		if (Camera.main.name == "AirplaneButtons") {
			for (int i = 0; i < lstAllObject.Length; i++) {
				if (lstAllObject [i].name.Contains ("[PIVOT_CENTER_OF_GRAVITY]") ||
				    lstAllObject [i].name.Contains ("[PIVOT_CENTER_OF_GRAVITY]001") ||
				    lstAllObject [i].name.Contains ("[PIVOT_CENTER_OF_GRAVITY]002")) {
					// For example, a Cessna named with "bart_g58" and a p_scale of 12 ends at 12 /
					// 4 = 3, which later gives an orthographicSize of 3 x 1.25 = 3.75.
					switch (info.aircraftType) {
					case AircraftBuilder.AircraftPadrao.WW2:
						Camera.main.transform.LookAt (lstAllObject [i].transform);
						p_scale /= 2.5f;
						if(obj.name.Contains("foker") || obj.name.Contains("richtofe")) {
							// This assigns rather than subtracts, so these two aircraft are placed
							// at the fixed point (0.75, -0.5, 0) whatever their prior position.
							obj.transform.position = -new Vector3(-0.75f, 0.5f, 0.0f);
						}else{
							obj.transform.position -= new Vector3(1.0f, 1.0f, 0.0f);
						}
						break;
					case AircraftBuilder.AircraftPadrao.Cessna:
						Camera.main.transform.LookAt (lstAllObject [i].transform);
						if(obj.name.Contains("bart_g58")) {
							p_scale /= 4.0f;
							obj.transform.position -= new Vector3(1.0f, 1.0f, 0.0f);	
						}else{
							p_scale /= 2.0f;
							obj.transform.position -= new Vector3(1.0f, 2.0f, 0.0f);
						}
						break;
					case AircraftBuilder.AircraftPadrao.Fighter:
						Camera.main.transform.LookAt (lstAllObject [i].transform);
						obj.transform.position -= new Vector3(1.0f, 1.0f, 0.0f);
						p_scale /= 2.2f;
						if(obj.name.Contains ("fighter_15")) {
							obj.transform.position -= new Vector3(6.0f, 6.0f, 0.0f);
						}
						break;
					// Jato does not aim the camera. It places the aircraft at the negated pivot
					// position minus a name-specific offset, testing names in order so
					// "boing_777_300_america" is matched before the general "_777".
					case AircraftBuilder.AircraftPadrao.Jato:
						p_scale /= 3.0f;
						if (obj.name.Contains ("space")) {
							obj.transform.position = -lstAllObject [i].transform.position - new Vector3 (4.0f, 6.0f, 0.0f);
						} else if (obj.name.Contains ("leerjet")) {
							obj.transform.position = -lstAllObject [i].transform.position - new Vector3(1.0f, 1.0f, 0.0f);
							p_scale *= 0.775f;
						} else if (obj.name.Contains ("arbus_380")) {
							obj.transform.position = -lstAllObject [i].transform.position - new Vector3 (28.0f, 25.0f, 0.0f);
						} else if (obj.name.Contains ("drone")) {
							obj.transform.position = -lstAllObject [i].transform.position - new Vector3 (6.0f, 3.5f, 0.0f);
							p_scale *= 1.15f;
						} else if (obj.name.Contains ("boing_777_300_america")) {
							obj.transform.position = -lstAllObject [i].transform.position - new Vector3 (14.0f, 18.0f, 0.0f);
							p_scale *= 3.0f;
						} else if (obj.name.Contains ("embrar")) {
							obj.transform.position = -lstAllObject [i].transform.position - new Vector3 (9.0f, 8.0f, 0.0f);
							p_scale *= 0.8f;
						} else if (obj.name.Contains ("_777")) {
							obj.transform.position = -lstAllObject [i].transform.position - new Vector3 (14.0f, 18.0f, 0.0f);
						} else {
							obj.transform.position = -lstAllObject [i].transform.position - new Vector3 (9.0f, 10.0f, 0.0f);
						}
						break;
					}
				}
			}
		}

		// Screen Shot
		Camera.main.clearFlags = CameraClearFlags.SolidColor;
		// Clearing to a fully transparent color, together with the ARGB32 capture, leaves the
		// background around the aircraft at alpha 0 in the PNG.
		Camera.main.backgroundColor = new Color (0.0f, 0.0f, 0.0f, 0.0f);

		if (Camera.main.name == "AirplanePreviews") {
			TakeScreenShot (obj.name, 2048, 1024);
		} else {
			// orthographicSize is half the visible height, so this gives a 25% margin over
			// p_scale.
			Camera.main.orthographicSize = p_scale * 1.25f; 
			TakeScreenShot (obj.name, 444, 238);
		}

		Camera.main.clearFlags = CameraClearFlags.Depth;

		// Nothing is scheduled after the last prefab, so the cycle ends with the final aircraft
		// still in the scene.
		if (count < airplanes.Length - 1) {
			DestroyImmediate (obj);
			DestroyImmediate (GameObject.Find ("Joystick"));
			DestroyImmediate (GameObject.Find ("AircraftShadow(Clone)"));
			DestroyImmediate (GameObject.Find ("ATCFakeAudios(Clone)"));
			count++;
			Invoke ("CreateAirplane", 0.1f);
		}
	}

	/// <summary>
	/// Returns Assets/Gizmos/Menu/Textures/&lt;camera
	/// name&gt;/&lt;preview|menu&gt;_&lt;name&gt;.png. Width and height are not used, so each
	/// aircraft maps to one fixed file that later runs overwrite.
	/// </summary>
	public string ScreenShotName(string name, int width, int height) {
		string p_tipo = Camera.main.name == "AirplanePreviews" ? "preview" : "menu"; 
		return string.Format("Assets/Gizmos/Menu/Textures/" + Camera.main.name + "/" + p_tipo + "_{0}.png",
		                     name);
	}

	public void TakeScreenShot (string foldername, int width, int height) {
		Camera.main.clearStencilAfterLightingPass = true;
		RenderTexture rt = new RenderTexture(width, height, 32);
		rt.anisoLevel = 16;
		rt.antiAliasing = 8;
		Camera.main.targetTexture = rt;
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.ARGB32, true);
		Camera.main.Render();  
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		string filename = ScreenShotName(foldername, width, height);
		// Cuts the path at the first '(', so an instance named "jet(Clone)" gives jet.png. The cut
		// also drops the ".png" already added, which is why it is appended again.
		filename = filename.Split('(') [0] + ".png";
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
		System.IO.File.WriteAllBytes(filename, screenShot.EncodeToPNG());
	}

	/// <summary>
	/// Same resampler as in SaveScreenShot: destination pixel i maps to column i % newWidth and row
	/// i / newWidth, scaled into source coordinates and filtered by pFilterMode. For example, 4x4
	/// to 2x2 sends destination (1,0) to source (2,0).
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
				vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
				vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);
				
				/*** Calculate source index ***/
				int xSourceIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);
				
				/*** Copy Pixel ***/
				aColor[i] = aSourceColor[xSourceIndex];
			} 
			else if (pFilterMode == ImageFilterMode.Bilinear) {
				//*** Bilinear
				vCenter.x = Mathf.Min(vCenter.x, vSourceSize.x - 1);
				vCenter.y = Mathf.Min(vCenter.y, vSourceSize.y - 1);
				// A center of (1.5, 0.25) mixes columns 1 and 2 equally, and rows 0 and 1 at 0.25
				// toward row 1.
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
			} 
			else if (pFilterMode == ImageFilterMode.Average) {
				//*** Average
				/*** Calculate grid around point ***/
				int xXFrom = (int)Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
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
