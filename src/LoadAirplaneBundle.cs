/*
 * Downloads a terrain bundle and an aircraft bundle at startup and instantiates their prefabs. For
 * the terrain, a text asset in the same bundle is parsed into a name-to-texture and
 * name-to-material table. The table then drives a recursive walk of the instantiated hierarchy,
 * which sets textures on the terrain tiles and replaces runway materials from Resources. The
 * aircraft is placed above the origin, and collision test components are added to chosen collider
 * children.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadAirplaneBundle: MonoBehaviour {

	private GameObject terrain;

	/// <summary>
	/// Both loads start once at startup, terrain first, each waiting for its own request; the
	/// terrain always uses cache version 1 and the aircraft passes 1 explicitly.
	/// </summary>
	private void Start() {
		StartCoroutine(LoadTerrain("newyork"));

		StartCoroutine(LoadAirplane(1, "cezna_172"));
	}

	public IEnumerator LoadTerrain(string assetName) {
		string uri = "https://cities.example/" + assetName + ".bytes";

		WWW request;

		if(Caching.enabled) {
			// With caching on, a cached bundle is reused while the version number stays the same,
			// and a higher number forces a new download.
			request = WWW.LoadFromCacheOrDownload(uri, 1);
		}
		else {
			request = new WWW(uri);
		}
		while (!request.isDone) {
			yield return null;
		}
		if (request.error != null) {
			Debug.LogError (request.error);
			request.Dispose ();
			yield break;
		}

		AssetBundle bundle = request.assetBundle;
		GameObject model = null;

		try {
			// If loading or the cast fails, the failure is logged with the request details while
			// the request is still alive, and the load ends there.
			model = (GameObject)bundle.LoadAsset(assetName);
		}
		catch {
			Debug.LogError ("ASSET " + assetName + " com erro ! : ");
			Debug.LogError ("error : " + request.error);
			Debug.LogError ("size : " + request.size);
			Debug.Log ( "asset nula ? : " + (request.assetBundle == null) );
			request.Dispose ();
			bundle.Unload (false);
			yield break;
		}

		request.Dispose ();
		request = null;

		TextAsset materialData = (TextAsset)bundle.LoadAsset (assetName + "_Materials");
		terrain = Instantiate (model) as GameObject;

		// Unload(false) releases the bundle's own data but keeps the instantiated terrain and the
		// loaded text asset usable.
		bundle.Unload (false);

		ReloadChildrenMaterials ( materialData.text, terrain, assetName );
		terrain.AddComponent<TerrainScript> ();
	}

	private void ReloadChildrenMaterials(string materials, GameObject map, string cityName) {

		Dictionary<string, string> loadMaterials = new Dictionary<string, string>();

		// A line is either "object/property/texture", keyed "object/property", or
		// "object/material", keyed "object"; any other line is skipped. For example,
		// "Tile01/_Forest/ForestA" gives "Tile01/_Forest" → "ForestA". A repeated key makes Add throw.
		string[] lines = materials.Split( new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries );

		for( int i = 0; i < lines.Length; i++ ) {
			string[] obj = lines[i].Split( new char[] { '/' } );

			if( obj.Length == 3 ) {
				loadMaterials.Add( obj[0] + "/" + obj[1], obj[2] );
			}
			else if( obj.Length == 2 ) {
				loadMaterials.Add( obj[0], obj[1] );
			}
		}

		SetPreviousMaterial( map, ref loadMaterials, cityName );
	}

	private void SetPreviousMaterial(GameObject parent, ref Dictionary<string, string> materials, string cityName) {

		Renderer renderer = parent.GetComponent<Renderer>();

		// Only the object named "<city>_terrain" gets the texture pass on its direct children,
		// compared case-insensitively, so "newyork" matches "NewYork_Terrain".
		if( parent.name.ToLower() == cityName.ToLower() + "_terrain" ) {
			for( int i = 0; i < parent.GetComponent<Transform>().childCount; i++ ) {
				string childName = parent.transform.GetChild(i).gameObject.name;

				Renderer childRenderer = parent.transform.GetChild(i).GetComponent<Renderer>();

				if( childRenderer == null ) {
					continue;
				}

				// Renderer.material returns a per-renderer instance, so the textures set below do
				// not change the shared asset.
				Material childMaterial = childRenderer.material;

				//Agua

				string[] shaders;
				// Water tiles set only _WaterTexture, always to Geotypic-Water. The lookup on the
				// next line still needs a "child/_WaterTexture" key, or it throws.
				if ( childMaterial.shader.name == "JaldeRex/Water" ) {
					shaders = new string[] {"_WaterTexture"};
				} else {
					shaders = new string[] {"_WaterTexture", "_CityLow", "_CityHigh", "_Barrenlands", "_Wetlands", "_Forest", "_Farm"};
				}

				for (int j = 0; j < shaders.Length; j++) {
					string textureName = materials [childName + "/" + shaders [j]];

					if (childMaterial.shader.name == "JaldeRex/Water") {
						textureName = "Geotypic-Water";
					}

					// Trim removes stray whitespace such as a carriage return from the table text.
					// A missing texture is logged and null is assigned to that slot.
					Texture texture = Resources.Load<Texture>("Terrain/Geotypic/Textures/" + textureName.Trim());
					if (texture == null) {
						Debug.LogError ("Terrain/Geotypic/Textures/" + textureName);
					}

					childMaterial.SetTexture (shaders [j], texture);
				}

				parent.transform.GetChild(i).GetComponent<Renderer>().enabled = false;
				parent.transform.GetChild(i).GetComponent<Renderer>().enabled = true;
			}
		}

		// Any object in the hierarchy whose exact name is a two-part key gets its shared material
		// swapped, terrain tiles included.
		if( renderer != null && materials.ContainsKey( parent.name ) ) {
			renderer.sharedMaterial = GetMaterialByName( materials[parent.name] );
		}

		// The walk is depth-first over all descendants, so the terrain's children also pass
		// through this same check.
		for( int i = 0; i < parent.GetComponent<Transform>().childCount; i++ ) {
			SetPreviousMaterial( parent.GetComponent<Transform>().GetChild( i ).gameObject, ref materials, cityName );
		}
	}

	/// <summary>
	/// The folder is picked by a case-insensitive prefix, so "Asphalt_Worn" loads from
	/// "Asphalt/Asphalt_Worn". A name with no known prefix uses its own lowercased text as the
	/// folder, so "Tarmac2" loads from "tarmac2/Tarmac2".
	/// </summary>
	private Material GetMaterialByName(string name) {
		name = name.Trim ();
		string folderName = name.ToLower ().Trim ();

		if (folderName.StartsWith ("asphalt")) {
			folderName = "Asphalt";
		} else if (folderName.StartsWith ("concrete")) {
			folderName = "Concrete";
		} else if (folderName.StartsWith ("dirt")) {
			folderName = "Dirt";
		} else if (folderName.StartsWith ("grass")) {
			folderName = "Grass";
		} else if (folderName.StartsWith ("gravel")) {
			folderName = "Gravel";
		} else if (folderName.StartsWith ("snow")) {
			folderName = "Snow";
		}

		return Resources.Load<Material> ("Terrain/Runways/Materials/" + folderName + "/" + name);
	}

	public IEnumerator LoadAirplane(int version, string assetName) {
		string uri = "https://airplanes.example/" + assetName + ".bytes";

		WWW request;

		if( Caching.enabled ) {
			request = WWW.LoadFromCacheOrDownload( uri, version );
		}
		else {
			request = new WWW( uri );
		}
		while( !request.isDone ) {
			yield return null;
		}
		if( request.error != null ) {
			Debug.LogError( request.error );
			request.Dispose();
			yield break;
		}

		AssetBundle bundle = request.assetBundle;

		request.Dispose();
		request = null;

		GameObject model = (GameObject)bundle.LoadAsset( assetName );
		GameObject airplane = Instantiate( model ) as GameObject;

		Vector3 pos = Vector3.zero;
		pos.y += 6f;

		Debug.LogError ("esse codigo nao deveria existir.");
		// The aircraft always starts at (0, 6, 0).
		airplane.transform.position = pos;
		
		bundle.Unload( false );

		// Only direct children of "Collider" named "Corpo" or "Cube" get the test component;
		// deeper descendants are not searched.
		Transform collider = airplane.transform.FindChild ("Collider");

		for (int i = 0; i < collider.childCount; i++) {
			if (collider.GetChild (i).name == "Corpo" || collider.GetChild (i).name == "Cube") {
				collider.GetChild (i).gameObject.AddComponent<AirplaneCollisionTest> ();
			}
		}
	}
}
