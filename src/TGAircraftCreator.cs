/*
 * Turns an imported aircraft model, whose parts have already been sorted into categories, into a
 * flyable aircraft with lights, sound and set-up materials. Callers pass GameObjects to the
 * addTo... methods, which keep each category both in an ArrayList and in a public array rebuilt on
 * every add. install then walks those arrays in a fixed order: it replaces engine and panel meshes
 * with prefabs loaded from Resources, spawns lights, trails, shadow and a reflection probe,
 * assigns audio clips and materials, and tunes aerodynamic values by aircraft type. Most steps
 * branch on Application.isPlaying, so play mode edits per-renderer material instances and the
 * editor edits shared materials.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using static AircraftBuilder;

public class TGAircraftCreator : MonoBehaviour
{
    #region sounds
    /// <summary>
    /// Resource names, looked up under AircraftCreator/Sounds, of the clips that sounds() loads
    /// into the matching AudioSources and turbine managers.
    /// </summary>
    public string Sound_far;
    public string Sound_stage1;
    public string Sound_stage2;
    public string Sound_engineOff;
    public string Sound_starter;

    public GameObject soundStage1;
    public GameObject soundStage2;
    public GameObject soundFar;

    /// <summary>
    /// Size of the aircraft; createShadow derives the shadow camera size and shadow scale from it.
    /// </summary>
    [Header("See this field after run builder")]
    public float eixoDistancia;
    #endregion

    #region struct
    /// <summary>
    /// Each category is kept twice: the ArrayList collects entries across addTo... calls, and the
    /// matching public ...Vetor array is a copy that the install steps loop over.
    /// </summary>
    ArrayList lstEngines;
    ArrayList lstLights;
    ArrayList lstTurbines;
    ArrayList lstCockpitPanel;
    ArrayList lstRotatingWheels;
    ArrayList lstGlass;
    ArrayList lstCromo;

    ArrayList lstMeshsAvioes;

    public GameObject[] lstEnginesVetor;
    public GameObject[] lstLightsVetor;
    public GameObject[] lstTurbinesVetor;
    public GameObject[] lstCockpitPanelVetor;
    public GameObject[] lstRotatingWheelsVetor;
    public GameObject[] lstGlassVetor;
    public GameObject[] lstCromoVetor;

    public GameObject[] lstMeshsAvioesVetor;

    /// <summary>
    /// Passed to every created light as its flare size through setFlareBig.
    /// </summary>
    public float dist;
    #endregion

    #region aircraft pieces to destroy
    public GameObject soundAirframestress;
    public GameObject soundRoll;
    public GameObject soundStall;
    public GameObject soundWindSounds;
    public GameObject soundPeopleScreaming;
    public GameObject soundPeopleTalking;
    public GameObject soundExplosion;
    public GameObject soundSeatBelt;
    #endregion

    #region cockpit
	public Material[] cockpitLights = new Material[2];

   
    /// <summary>
    /// Prefab caches: lights() loads the light prefab, and engines() picks the engine prefab from
    /// engineTypeSelected.
    /// </summary>
    GameObject lightAircraft;
    GameObject engineAircraft;

    /// <summary>
    /// Chooses which engine prefab engines() loads; a value outside the four handled types leaves
    /// engineAircraft as it was.
    /// </summary>
    public EngineType engineTypeSelected;
    #endregion

    #region colors
    public string cockpitTextureName;
    /// <summary>
    /// Receives the cockpit texture and cabin shader in cockpit().
    /// </summary>
    public Material materialCabine;
    /// <summary>
    /// Its name is the filter in meshAvioesAssociation; the material itself goes on the landing
    /// gear meshes in createShadow and seeds the light manager.
    /// </summary>
    public Material materialAirplane;

    /// <summary>
    /// Texture name, looked up under AircraftCreator/CommonItens/Pilot, that goes onto
    /// materialPilot.
    /// </summary>
    public string pilotTextureName;
    public Material materialPilot;

    /// <summary>
    /// Object whose child renderers all get materialPilot while it keeps its own material; see
    /// wheelPilotGlassMaterials.
    /// </summary>
    public GameObject cabineLow;
    public Material materialExtra;
    #endregion

    #region install methods
    /// <summary>
    /// The order matters: engines() registers the turbines that sounds() loops over, and
    /// setLightProbeAndManager adds the TGLightManager that forceMaterials (reached via
    /// meshAvioesAssociation) fetches with GetComponent. createShadow reads eixoDistancia, so that
    /// must be set before this call, and every ...Vetor array looped here must already be filled by
    /// the addTo... methods.
    /// </summary>
    public void install(Texture2D cockpitTexture)
    {
        engines();
        sounds();
        lights();
        cockpit(cockpitTexture);
        wheelPilotGlassMaterials();
        setLightProbeAndManager();
        createShadow();
        gameObject.AddComponent<TGAutoPilot>();
        meshAvioesAssociation();
        patchPhysics();
    }
    /// <summary>
    /// Overrides wing and stabilizer area, efficiency and control forces per aircraft type; types
    /// other than the four checked keep their current values.
    /// </summary>
    private void patchPhysics()
    {
        AircraftInfo aircraftInfo = GetComponent<AircraftInfo>();

        // Achando as refs
        GameObject horizontalStab_right = GameObject.Find("horizontalStabFixed_right");
        GameObject horizontalStab_left = GameObject.Find("horizontalStabFixed_left");
        GameObject rightWingAerodynamics = GameObject.Find("rightWingAerodynamics");
        GameObject leftWingAerodynamics = GameObject.Find("leftWingAerodynamics");
        TGPlaneControl planeControl = GetComponent<TGPlaneControl>();
        TGAerodynamicElement horizontalStab_right_ = horizontalStab_right.GetComponent<TGAerodynamicElement>();
        TGAerodynamicElement horizontalStab_left_ = horizontalStab_left.GetComponent<TGAerodynamicElement>();
        TGAerodynamicElement rightWingAerodynamics_ = rightWingAerodynamics.GetComponent<TGAerodynamicElement>();
        TGAerodynamicElement leftWingAerodynamics_ = leftWingAerodynamics.GetComponent<TGAerodynamicElement>();

        // Fighter gives all four surfaces the same small area (30) and efficiency (0.2) and sets
        // the pitch and roll forces.
        if (aircraftInfo.aircraftType == AircraftPadrao.Fighter)
        {
            float area = 30;
            float efficencyFactor = 0.2f;

            horizontalStab_right_.WingArea = area;
            horizontalStab_right_.EfficencyFactor = efficencyFactor;

            horizontalStab_left_.WingArea = area;
            horizontalStab_left_.EfficencyFactor = efficencyFactor;

            rightWingAerodynamics_.WingArea = area;
            rightWingAerodynamics_.EfficencyFactor = efficencyFactor;

            leftWingAerodynamics_.WingArea = area;
            leftWingAerodynamics_.EfficencyFactor = efficencyFactor;

            // Pitch-Roll
            planeControl.aileronForce = 19000;
            planeControl.elevatorThreshold = 10;
            planeControl.elevatorForce = 9000;
            planeControl.aileronDamp = 1000;
        }
        else if (aircraftInfo.aircraftType == AircraftPadrao.Comercial) 
        {
            float area = 165;
            float efficencyFactor = 0.1f;

            horizontalStab_left_.WingArea = area;
            horizontalStab_left_.EfficencyFactor = efficencyFactor;

            horizontalStab_right_.WingArea = area;
            horizontalStab_right_.EfficencyFactor = efficencyFactor;
            planeControl.elevatorThreshold = 10;

        }        
        else if (aircraftInfo.aircraftType == AircraftPadrao.WW2)
        {
            horizontalStab_right_.WingArea = 100;
            horizontalStab_right_.EfficencyFactor = 0.2f;

            horizontalStab_left_.WingArea = 100;
            horizontalStab_left_.EfficencyFactor = 0.2f;

            rightWingAerodynamics_.WingArea = 200;
            rightWingAerodynamics_.EfficencyFactor = 0.8f;

            leftWingAerodynamics_.WingArea = 200;
            leftWingAerodynamics_.EfficencyFactor = 0.8f;
            planeControl.elevatorThreshold = 10;
        }        
        else if (aircraftInfo.aircraftType == AircraftPadrao.Jato)
        {            
            planeControl.elevatorThreshold = 10;
        }
    }
    #endregion

    #region forcing materials
    /// <summary>
    /// Reassigns the shader that Shader.Find returns for the material's current shader name, so the
    /// material is bound to the shader found by that name.
    /// </summary>
    private void reloadShaderToMaterial(Material mat) {
        mat.shader = Shader.Find(mat.shader.name);
    }
    /// <summary>
    /// Gives every aircraft mesh the shared metallic look while keeping its own main texture. It
    /// must run after meshAvioesAssociation has dropped the meshes that do not use the aircraft
    /// skin.
    /// </summary>
    private void forceMaterials()
    {        
        Material aircraftMetallicMaterial = (Material) Resources.Load("AircraftCreator/CommonItens/Aircraft-Metallic-Material");
        Cubemap cubemap = (Cubemap)Resources.Load("AircraftCreator/CommonItens/Cubemap");
        // The cubemap is set on the loaded asset once, before it is copied or assigned to any
        // renderer.
        aircraftMetallicMaterial.SetTexture("_Cube", cubemap);
        reloadShaderToMaterial(aircraftMetallicMaterial);

        TGLightManager lightManager = GetComponent<TGLightManager>();

        for (int i = 0; i < lstMeshsAvioesVetor.Length; i++)
        {
            MeshRenderer mesh = lstMeshsAvioesVetor[i].GetComponent<MeshRenderer>();
            SkinnedMeshRenderer skinMesh = lstMeshsAvioesVetor[i].GetComponent<SkinnedMeshRenderer>();

            if (mesh != null)
            {
                if (Application.isPlaying)
                {
                    // An object named exactly "cromo" (ignoring case) gets the Cromo material and
                    // keeps no texture.
                    if (lstMeshsAvioesVetor[i].name.ToLower() == "cromo"){
                        mesh.material = (Material)Resources.Load("AircraftCreator/CommonItens/Cromo");
                    }
                    else
                    {
                        // The main texture is read before the swap because assigning the metallic
                        // material replaces the old one; it is then put back on the new material.
                        Texture mainTex = mesh.material.mainTexture;
                        mesh.material = aircraftMetallicMaterial;
                        mesh.material.mainTexture = mainTex;
                        // When several renderers match, lightManager.materialAviao ends up holding
                        // the last one in the loop.
                        if (mesh.material.name.ToLower().Contains("metallic"))
                        {
                            lightManager.materialAviao = mesh.material;
                        }
                    }
                }
                else
                {
                    if (lstMeshsAvioesVetor[i].name.ToLower() == "cromo")
                    {
                        mesh.material = (Material)Resources.Load("AircraftCreator/CommonItens/Cromo");
                    }
                    else
                    {
                        // In the editor each renderer gets its own Instantiate copy, so setting
                        // its texture does not change the metallic asset or other meshes.
                        Texture mainTex = mesh.sharedMaterial.mainTexture;
                        mesh.sharedMaterial = Instantiate(aircraftMetallicMaterial);
                        mesh.sharedMaterial.mainTexture = mainTex;
                        if (mesh.sharedMaterial.name.ToLower().Contains("metallic"))
                        {
                            lightManager.materialAviao = mesh.sharedMaterial;
                        }
                    }
                }                
            }
            // This is not an else branch: an object with both renderer kinds is handled by both
            // blocks.
            if (skinMesh != null)
            {
                if (Application.isPlaying)
                {                    
                    if (lstMeshsAvioesVetor[i].name.ToLower() == "cromo")
                    {
                        skinMesh.material = (Material)Resources.Load("AircraftCreator/CommonItens/Cromo");
                    }
                    else
                    {
                        Texture mainTex = skinMesh.material.mainTexture;
                        skinMesh.material = aircraftMetallicMaterial;
                        skinMesh.material.mainTexture = mainTex;
                        if (skinMesh.material.name.ToLower().Contains("metallic"))
                        {
                            lightManager.materialAviao = skinMesh.material;
                        }
                    }
                }
                else
                {
                    if (lstMeshsAvioesVetor[i].name.ToLower() == "cromo")
                    {
                        skinMesh.material = (Material)Resources.Load("AircraftCreator/CommonItens/Cromo");
                    }
                    else
                    {
                        Texture mainTex = skinMesh.sharedMaterial.mainTexture;
                        skinMesh.sharedMaterial = Instantiate(aircraftMetallicMaterial);
                        skinMesh.sharedMaterial.mainTexture = mainTex;
                        if (skinMesh.sharedMaterial.name.ToLower().Contains("metallic"))
                        {
                            lightManager.materialAviao = skinMesh.sharedMaterial;
                        }
                    }
                }                
            }
        }
    }
    #endregion

    #region lightProbe Management
    /// <summary>
    /// Keeps only entries whose renderer material name contains materialAirplane's name, compacts
    /// the array, and then applies forceMaterials.
    /// </summary>
    private void meshAvioesAssociation()
    {
        // check if all aircraft meshs are using the aircraft skin
		for (int i = 0; i < lstMeshsAvioesVetor.Length; i++)
		{
            GameObject currLst = lstMeshsAvioesVetor[i];
			MeshRenderer mesh = currLst.GetComponent<MeshRenderer>();
			SkinnedMeshRenderer skinMesh = currLst.GetComponent<SkinnedMeshRenderer>();
            // An entry with no renderer of either kind is dropped at once.
            if (mesh == null && skinMesh == null)
            {
                lstMeshsAvioesVetor[i] = null;
                continue;
            }
			if (mesh != null)
			{
                if (Application.isPlaying)
                {
                    // An entry with a null material is kept; only a non-null material whose name
                    // lacks materialAirplane.name is dropped.
                    if (mesh.material != null && mesh.material.name.IndexOf(materialAirplane.name) < 0)
                    {
                        lstMeshsAvioesVetor[i] = null;                        
                    }
                }
                else
                {
                    if (mesh.sharedMaterial != null && mesh.sharedMaterial.name.IndexOf(materialAirplane.name) < 0)
                    {
                        lstMeshsAvioesVetor[i] = null;
                    }
                }
			}
			else if (skinMesh != null) 
			{
                if ( Application.isPlaying) 
                { 
                    if (skinMesh.material != null && skinMesh.material.name.IndexOf(materialAirplane.name) < 0)
			        {
				        lstMeshsAvioesVetor[i] = null;
			        }
                }
                else
                {
                    if (skinMesh.sharedMaterial != null && skinMesh.sharedMaterial.name.IndexOf(materialAirplane.name) < 0)
                    {
                        lstMeshsAvioesVetor[i] = null;
                    }
                }

			}
		}
		
        // The list is rebuilt from the surviving entries, so any later addToMeshAvioes appends to
        // the filtered set. For example, 5 entries with 2 nulled become a 3-element array in their
        // original order.
        lstMeshsAvioes = new ArrayList();

        for (int i = 0; i < lstMeshsAvioesVetor.Length; i++)
        {
            if (lstMeshsAvioesVetor[i] != null)
            {
                lstMeshsAvioes.Add(lstMeshsAvioesVetor[i]);
            }
        }

        lstMeshsAvioesVetor = new GameObject[lstMeshsAvioes.Count];

        for (int i = 0; i < lstMeshsAvioesVetor.Length; i++)
        {
            lstMeshsAvioesVetor[i] = (GameObject)lstMeshsAvioes[i];
        }

        forceMaterials();
    }

    /// <summary>
    /// Spawns the shadow prefab at the aircraft origin and sizes it from eixoDistancia. For
    /// eixoDistancia 20, the camera orthographic size becomes 30 and the shadow manager scale
    /// becomes 50 on every axis.
    /// </summary>
    public void createShadow()
    {
        GameObject shadow = (GameObject)Resources.Load("AircraftCreator/CommonItens/AircraftShadow");
        GameObject shadowObject = GameObject.Instantiate(shadow);
        shadowObject.transform.parent = gameObject.transform;
        shadowObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        shadowObject.transform.localPosition = new Vector3(0, 0, 0);

        Camera shadowCamera = shadowObject.GetComponentInChildren<Camera>();
        shadowCamera.orthographicSize = eixoDistancia * 1.5f;
        ShadowManager shadowManager = shadowObject.GetComponentInChildren<ShadowManager>();
        float scaleToShadow = eixoDistancia * 2.5f;
        shadowManager.transform.localScale = new Vector3(scaleToShadow, scaleToShadow, scaleToShadow);         
        
        //Destroy Wheels scripts
        GameObject landing = GetComponentInChildren<TGDestroyAircraft>().gameObject;
        int childCount = landing.transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            GameObject childGameObj = landing.transform.GetChild(i).gameObject;
            RotatingWheels rotWheel = childGameObj.GetComponent<RotatingWheels>();
            if (rotWheel != null)
            {
                // Destroy is deferred until the end of the frame and is meant for play mode; in
                // the editor DestroyImmediate removes the component at once.
                if (Application.isPlaying)
                {
                    Destroy(rotWheel);
                }
                else
                {
                    DestroyImmediate(rotWheel);
                }
            }
            MeshRenderer mesh = childGameObj.GetComponent<MeshRenderer>();
            if (mesh != null)
            {
                // The slot array is cut to one entry first, so the gear mesh ends up with
                // materialAirplane as its only material.
                mesh.materials = new Material[1];
                mesh.material = materialAirplane;
            }
        }        
    }    

    /// <summary>
    /// Places the reflection probe prefab 10 units above the "Cog" child, in Cog's local space, and
    /// adds a TGLightManager pointed at the cabin meshes. Transform.Find without a slash looks only
    /// at direct children, so "Cog" must be a direct child of this object.
    /// </summary>
    public void setLightProbeAndManager()
    {
        Transform cogTransform = gameObject.transform.Find("Cog");

        GameObject objectRefPlane = (GameObject)Resources.Load("AircraftCreator/CommonItens/AircraftReflectionProbe");
        GameObject objectProbe = GameObject.Instantiate(objectRefPlane);
        objectProbe.transform.parent = cogTransform;
        objectProbe.transform.localEulerAngles = Vector3.zero;
        objectProbe.transform.localPosition = new Vector3(0, 10, 0);

        // A new TGLightManager is added on every call; forceMaterials later fetches it with
        // GetComponent.
        TGLightManager lightManager = gameObject.AddComponent<TGLightManager>();
        lightManager.materialAviao = materialAirplane;
        for (int i = 0; i < lstMeshsAvioesVetor.Length; i++)
        {
            // Names are compared after lowercasing and trimming; if several entries match, the
            // last one wins. This runs before meshAvioesAssociation filters the array, so
            // unfiltered meshes can be chosen.
            if (lstMeshsAvioesVetor[i].name.ToLower().Trim() == "cabine")
            {
                lightManager.cabine = lstMeshsAvioesVetor[i];
            }
            if (lstMeshsAvioesVetor[i].name.ToLower().Trim() == "cabine_low")
            {
                lightManager.cabineLow = lstMeshsAvioesVetor[i];
            }
        }
    }
    #endregion

    #region foundData
    /// <summary>
    /// Every add* method works the same way: it creates the list on first use, appends, and
    /// rebuilds the public array from the whole list. The third add to a category therefore
    /// allocates a 3-element array and copies all 3 entries. Duplicates are not checked.
    /// </summary>
    public void addToMeshAvioes(GameObject obj)
    {
        if (lstMeshsAvioes == null)
        {
            lstMeshsAvioes = new ArrayList();
        }
        lstMeshsAvioes.Add(obj);
        lstMeshsAvioesVetor = new GameObject[lstMeshsAvioes.Count];
        for (int i = 0; i < lstMeshsAvioesVetor.Length; i++)
        {
            lstMeshsAvioesVetor[i] = (GameObject)lstMeshsAvioes[i];
        }
    }

    public void addToTurbines(GameObject obj)
    {
        if (lstTurbines == null)
        {
            lstTurbines = new ArrayList();
        }
        lstTurbines.Add(obj);
        lstTurbinesVetor = new GameObject[lstTurbines.Count];
        for (int i = 0; i < lstTurbinesVetor.Length; i++)
        {
            lstTurbinesVetor[i] = (GameObject)lstTurbines[i];
        }
    }

    public void addToLights(GameObject obj)
    {
        if (lstLights == null)
        {
            lstLights = new ArrayList();
        }
        lstLights.Add(obj);
        lstLightsVetor = new GameObject[lstLights.Count];
        for (int i = 0; i < lstLightsVetor.Length; i++)
        {
            lstLightsVetor[i] = (GameObject)lstLights[i];
        }
    }

    public void addToEngines(GameObject obj)
    {
        if (lstEngines == null)
        {
            lstEngines = new ArrayList();
        }
        lstEngines.Add(obj);
        lstEnginesVetor = new GameObject[lstEngines.Count];
        for (int i = 0; i < lstEnginesVetor.Length; i++)
        {
            lstEnginesVetor[i] = (GameObject)lstEngines[i];
        }
    }

    public void addToCockpitPainel(GameObject obj)
    {
        if (lstCockpitPanel == null)
        {
            lstCockpitPanel = new ArrayList();
        }
        lstCockpitPanel.Add(obj);
        lstCockpitPanelVetor = new GameObject[lstCockpitPanel.Count];
        for (int i = 0; i < lstCockpitPanelVetor.Length; i++)
        {
            lstCockpitPanelVetor[i] = (GameObject)lstCockpitPanel[i];
        }
    }

    public void addToRotatingWheels(GameObject obj)
    {
        if (lstRotatingWheels == null)
        {
            lstRotatingWheels = new ArrayList();
        }
        lstRotatingWheels.Add(obj);
        lstRotatingWheelsVetor = new GameObject[lstRotatingWheels.Count];
        for (int i = 0; i < lstRotatingWheelsVetor.Length; i++)
        {
            lstRotatingWheelsVetor[i] = (GameObject)lstRotatingWheels[i];
        }
    }

    public void addToGlass(GameObject obj)
    {
        if (lstGlass == null)
        {
            lstGlass = new ArrayList();
        }
        lstGlass.Add(obj);
        lstGlassVetor = new GameObject[lstGlass.Count];
        for (int i = 0; i < lstGlassVetor.Length; i++)
        {
            lstGlassVetor[i] = (GameObject)lstGlass[i];
        }


    }

    public void addToCromo(GameObject obj)
    {
        if (lstCromo == null)
        {
            lstCromo = new ArrayList();
        }
        lstCromo.Add(obj);
        lstCromoVetor = new GameObject[lstCromo.Count];
        for (int i = 0; i < lstCromoVetor.Length; i++)
        {
            lstCromoVetor[i] = (GameObject)lstCromo[i];
        }
    }
    #endregion

    #region pilotCockpit and WheelMaterial

    /// <summary>
    /// Loads pilot, wheel, glass and chrome materials and assigns them to cabineLow's children and
    /// the rotating-wheel, glass and chrome categories.
    /// </summary>
    private void wheelPilotGlassMaterials()
    {
        Texture2D texPilot = (Texture2D)Resources.Load("AircraftCreator/CommonItens/Pilot/" + pilotTextureName);
        materialPilot.mainTexture = texPilot;
        reloadShaderToMaterial(materialPilot);

        Material materialWheelPilot = (Material) Resources.Load("AircraftCreator/CommonItens/WheelPilotMat");
        reloadShaderToMaterial(materialWheelPilot);
        
        // GetComponentsInChildren without includeInactive skips inactive objects, so cabineLow is
        // switched on before its renderers are collected.
        cabineLow.SetActive(true);

        MeshRenderer mesh = cabineLow.GetComponent<MeshRenderer>();
        SkinnedMeshRenderer skinMesh = null;
        Material contactMaterialExtra = null;
        // cabineLow's own material is saved here because GetComponentsInChildren also returns
        // cabineLow's own renderer, which the loops below overwrite with materialPilot.
        if (mesh != null) {
            if (Application.isPlaying) {
                contactMaterialExtra = mesh.material;
            } else {
                contactMaterialExtra = mesh.sharedMaterial;
            }
        }else { 
            skinMesh = cabineLow.GetComponent<SkinnedMeshRenderer> ();
            if (skinMesh != null) {
                if (Application.isPlaying) {
                    contactMaterialExtra = skinMesh.material;
                }else {
                    contactMaterialExtra = skinMesh.sharedMaterial;
                }
            }
        }

		MeshRenderer [] meshChilds = cabineLow.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < meshChilds.Length; i++)
		{
			meshChilds[i].material = materialPilot;
		}
        SkinnedMeshRenderer [] skinMeshChilds = cabineLow.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < skinMeshChilds.Length; i++)
		{
			skinMeshChilds[i].material = materialPilot;
		}

        // Restores the saved material, so only the descendants keep materialPilot. The restore
        // uses the material setter in both modes.
        if (mesh != null) {
            mesh.material = contactMaterialExtra;
        }else if (skinMesh != null) {
            skinMesh.material = contactMaterialExtra;
        }

        //Set material at rotatingWheels
        for (int i = 0; i < lstRotatingWheelsVetor.Length; i++)
        {
            GameObject obj = lstRotatingWheelsVetor[i];
            setMaterialTo(obj, materialWheelPilot);
        }

        //Set material at glass
        Material materialGlass = (Material)Resources.Load("AircraftCreator/CommonItens/Glass");
        for (int i = 0; i < lstGlassVetor.Length; i++)
        {
            GameObject obj = lstGlassVetor[i];
            setMaterialTo(obj, materialGlass);            
        }

        //Set material at cromo
        if (lstCromo != null)
        {
            Material materialCromo = (Material)Resources.Load("AircraftCreator/CommonItens/Cromo");
            for (int i = 0; i < lstCromoVetor.Length; i++)
            {
                GameObject obj = lstCromoVetor[i];
                setMaterialTo(obj, materialCromo);
            }
        }
        
    }

    /// <summary>
    /// Leaves the object with a single material slot holding mat. If there is no MeshRenderer, the
    /// object is expected to have a SkinnedMeshRenderer.
    /// </summary>
    private void setMaterialTo(GameObject obj, Material mat)
    {
        MeshRenderer mesh = obj.GetComponent<MeshRenderer>();
        // mat is shared by every object in a category, so its shader is re-resolved once per
        // object.
        reloadShaderToMaterial(mat);
        if (mesh == null)
        {
            SkinnedMeshRenderer skinnedMesh = obj.GetComponent<SkinnedMeshRenderer>();
            if (Application.isPlaying)
            {
                skinnedMesh.materials = new Material[1];
                skinnedMesh.material = mat;
            }
            else
            {
                skinnedMesh.sharedMaterials = new Material[1];                
                skinnedMesh.sharedMaterial = mat;
            }
        }
        else
        {
            if (Application.isPlaying)
            {
                mesh.materials = new Material[1];
                mesh.material = mat;
            }
            else
            {
                mesh.sharedMaterials = new Material[1];
                mesh.sharedMaterial = mat;
            }
        }
    }

    /// <summary>
    /// Replaces each cockpit panel mesh with a matching instrument prefab scaled onto the panel's
    /// face.
    /// </summary>
    private void cockpit(Texture2D cockpitTexture)
    {
   
	    materialCabine.mainTexture = cockpitTexture;
        materialCabine.shader = Shader.Find("JaldeRex/Aircraft-Cabin");
        reloadShaderToMaterial(materialCabine);
        for (int i = 0; i < lstCockpitPanelVetor.Length; i++)
        {
            GameObject panel = lstCockpitPanelVetor[i];

            //lst all available panels
            bool isAltimeter = panel.name.IndexOf(BuilderVARIABLES.BOEING_ALT_SPEED) >= 0;
            bool isCompass = panel.name.IndexOf(BuilderVARIABLES.BOEING_COMPASS) >= 0;
            bool isDigital = panel.name.IndexOf(BuilderVARIABLES.BOEING_DIGITAL) >= 0;
            bool isEngine = panel.name.IndexOf(BuilderVARIABLES.BOEING_ENGINE) >= 0;
            bool isRadio = panel.name.IndexOf(BuilderVARIABLES.BOEING_RADIO) >= 0;

			//csa panel instruments
			bool isCSA_Altimeter = panel.name.IndexOf(BuilderVARIABLES.CSA_ALTIMETER) >= 0;
			// If a name contains both CSA_COMPASS and CSA_COMPASS_MINI, it is excluded here so
			// that it reaches the mini branch, which comes later in the chain below.
			bool isCSA_Compass = panel.name.IndexOf(BuilderVARIABLES.CSA_COMPASS) >= 0 && (panel.name.IndexOf(BuilderVARIABLES.CSA_COMPASS_MINI) < 0);
			bool isCSA_CompassMini = panel.name.IndexOf(BuilderVARIABLES.CSA_COMPASS_MINI) >= 0;
			bool isCSA_Vertical = panel.name.IndexOf(BuilderVARIABLES.CSA_VERTICAL) >= 0;
			bool isCSA_Inc = panel.name.IndexOf(BuilderVARIABLES.CSA_INC) >= 0;
			bool isCSA_Roll = panel.name.IndexOf(BuilderVARIABLES.CSA_ROLL) >= 0;
			bool isCSA_Speed = panel.name.IndexOf(BuilderVARIABLES.CSA_SPEED) >= 0;

            //learjet panel instruments
            bool isLearJetAlt_Speed = panel.name.IndexOf(BuilderVARIABLES.LEARJET_ALT_SPEED) >= 0;
            bool isLearJetGPS_Engine = panel.name.IndexOf(BuilderVARIABLES.LEARJET_GPS_ENGINE) >= 0;

		
			// The first true flag in this order wins, and a name matching none falls back to
			// CSA_SPEED. The chosen literal string is the prefab's resource name under
			// CommonItens.
			string painelToInstantiate = isAltimeter ? "BOEING_ALT_SPEED" : (
                isCompass ? "BOEING_COMPASS" : (
                isDigital ? "BOEING_DIGITAL" : (
				isEngine ? "BOEING_ENGINE" : (
				isRadio ? "BOEING_RADIO" : (
				isCSA_Altimeter ? "CSA_ALTIMETER" : (
				isCSA_Compass ? "CSA_COMPASS" : (
				isCSA_CompassMini ? "CSA_COMPASS_MINI" : (
				isCSA_Vertical ? "CSA_VERTICAL" : (
				isCSA_Inc ? "CSA_INC" : (
                isCSA_Roll ? "CSA_ROLL" : (
                isCSA_Speed ? "CSA_SPEED" : (
                isLearJetAlt_Speed ? "LEARJET_ALT_SPEED" : (
                isLearJetGPS_Engine ? "LEARJET_GPS_ENGINE" : 
				"CSA_SPEED")))))))))))));


            GameObject obj = GameObject.Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/" + painelToInstantiate));

            // Only the local Y rotation is cleared; X and Z are kept.
            panel.transform.localEulerAngles = new Vector3(panel.transform.localEulerAngles.x, 0, panel.transform.localEulerAngles.z);
            Transform panelAncestor = panel.transform.parent;

            // Detaching makes localScale equal the panel's world scale, which is then divided by
            // its X. For example, (2,4,2) with factor 0.5 becomes (1,2,1).
            panel.transform.parent = null;

			float scaleBackTo1 = 1 / panel.transform.localScale.x;
			panel.transform.localScale = new Vector3(panel.transform.localScale.x * scaleBackTo1, panel.transform.localScale.y * scaleBackTo1, panel.transform.localScale.z * scaleBackTo1);         
            
            // The collider is added only to read the panel mesh's world-space bounds and is
            // destroyed at the end of the loop.
            BoxCollider collider = panel.AddComponent<BoxCollider>();


            obj.transform.SetParent(panel.transform, false);
            obj.transform.localPosition = Vector3.zero;
            RectTransform canvas = obj.GetComponent<RectTransform>();

            // Ratio of the panel's size to the canvas rect. A 0.5-unit-wide panel with a 500-wide
            // canvas gives 0.001, which is then multiplied by the panel's current scale.
            float newWidth = collider.bounds.size.x / canvas.rect.width;
            float newHeight = collider.bounds.size.y / canvas.rect.height;

            panel.name += newWidth;
            

			newWidth *= panel.transform.localScale.x;
			newHeight *= panel.transform.localScale.y;

			// When the panel is thinner along Y than along Z, its Z extent becomes the canvas
			// height and the canvas is flipped 180 degrees about X. Otherwise Y is the height and
			// the canvas is rotated by (360,180,180).
			if (collider.bounds.size.y < collider.bounds.size.z) { //Y para Z
				newHeight = collider.bounds.size.z / canvas.rect.height;
				newHeight *= panel.transform.localScale.z;
				canvas.localEulerAngles = new Vector3(180, 0, 0); //Re-orient painel
			}else { //Z para Z
				canvas.localEulerAngles = new Vector3(360, 180, 180); //Re-orient painel
			}
			
			
			canvas.localScale = new Vector3(newWidth, newHeight, 1);

            PainelCockpit painelCockpit = obj.GetComponent<PainelCockpit>();

            // check if is on cockpit 
			painelCockpit.aircraft = this.gameObject;
         
			painelCockpit.isOnCockpit = true;

            // Reattaches the panel and multiplies its scale by the original X factor. With the
            // example above, (1,2,1) goes back to (2,4,2), and the canvas child scales with it.
            panel.transform.parent = panelAncestor;
            float scaleForce = 1 / scaleBackTo1;
            panel.transform.localScale = new Vector3(panel.transform.localScale.x * scaleForce, panel.transform.localScale.y * scaleForce, panel.transform.localScale.z * scaleForce); 


            MeshRenderer meshPanel = collider.GetComponent<MeshRenderer>();
            MeshFilter meshFilterPanel = collider.GetComponent<MeshFilter>();

            // The panel's collider, renderer and filter are removed, so only the instrument prefab
            // remains visible on that transform.
            DestroyImmediate(collider);
            DestroyImmediate(meshPanel);
            DestroyImmediate(meshFilterPanel);
        }
    }

    #endregion

    #region engines and lights
    /// <summary>
    /// Puts an instance of the selected engine prefab on every engine marker, registers each
    /// instance as a turbine, and hides the marker's own mesh.
    /// </summary>
    private void engines()
    {
        
        if (engineTypeSelected == EngineType.Turbina) // Turbine
        {
            engineAircraft = (GameObject) Resources.Load("AircraftCreator/CommonItens/ENGINE_TURBINE");
        }
        if (engineTypeSelected == EngineType.Helice2) // helice
        {
            engineAircraft = (GameObject)Resources.Load("AircraftCreator/CommonItens/ENGINE_HELICE2");
        }
        if (engineTypeSelected == EngineType.Helice3) // helice
        {
            engineAircraft = (GameObject)Resources.Load("AircraftCreator/CommonItens/ENGINE_HELICE3");
        }
        if (engineTypeSelected == EngineType.TurbinaJato) // Turbine
        {
            engineAircraft = (GameObject)Resources.Load("AircraftCreator/CommonItens/ENGINE_JET");
        }

        

        for (int i = 0; i < lstEnginesVetor.Length; i++)
        {
            GameObject engine = lstEnginesVetor[i];
            Transform ancestor = engine.transform.parent;

            // Once detached, the marker's local scale is its world scale, so setting it to 1 gives
            // the marker unit world scale before the prefab is attached.
            engine.transform.parent = null;
            engine.transform.localScale = new Vector3(1,1,1);         
            
            // The collider is added only to read the radius it starts with; that radius plus 0.1
            // becomes the prefab's uniform scale, and the collider is removed.
            CircleCollider2D collider = engine.AddComponent<CircleCollider2D>();
            float radius = collider.radius + 0.1f;
            DestroyImmediate(collider);

            GameObject obj = null;
            TurbineManager gameObjAdded = null;


            {
                obj = GameObject.Instantiate(engineAircraft);
                gameObjAdded = obj.GetComponent<TurbineManager>();
                gameObjAdded.axis = new Vector3(0, 0, 1);
                // The instance goes into lstTurbines, which sounds() later loops over; this is why
                // engines() comes before sounds() in install.
                addToTurbines(gameObjAdded.gameObject);
                obj.transform.localScale = new Vector3(radius, radius, radius);                
            }

            gameObjAdded.engineManager = GetComponent<TGEnginesManager>();
            
            obj.transform.parent = engine.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;




            // Reparenting keeps the marker's world transform, so it keeps unit world scale under
            // its original parent.
            engine.transform.parent = ancestor;
            removeMeshRenderAndFilter(engine);
        }
    }

    /// <summary>
    /// Both components are removed with DestroyImmediate in play mode as well as in the editor;
    /// either may be missing.
    /// </summary>
    public void removeMeshRenderAndFilter(GameObject obj){
        MeshFilter meshFilter = obj.GetComponent<MeshFilter> ();
        MeshRenderer meshRender = obj.GetComponent<MeshRenderer> ();
        if (meshFilter != null) {
            DestroyImmediate (meshFilter);
        }
        if (meshRender != null) {
            DestroyImmediate (meshRender);
        }
    }

    /// <summary>
    /// Makes an empty child at the parent's origin and adds a TGTrailManager fed with the trail
    /// material and this aircraft's TGPlaneControl.
    /// </summary>
    private void createTrail(Transform trailParent, string trailName, Material matTrail)
    {
        GameObject trail = new GameObject(trailName);
        trail.transform.parent = trailParent;
        trail.transform.localPosition = Vector3.zero;
        TGTrailManager trailManager = trail.AddComponent<TGTrailManager>();
        trailManager.matTrail = matTrail;
        trailManager.planeControl = GetComponent<TGPlaneControl>();
    }

    /// <summary>
    /// Each marker is matched by name against every light key independently, so a name containing
    /// several keys gets several lights. Matching is case-insensitive and ignores surrounding
    /// spaces on both sides.
    /// </summary>
    public void lights()
    {
        lightAircraft = (GameObject)Resources.Load("AircraftCreator/Lights/AIRCRAFT_LIGHT");
        Material matTrail = (Material) Resources.Load("AircraftCreator/CommonItens/WhiteTrail");
        for (int i = 0; i < lstLightsVetor.Length; i++)
        {
            GameObject light = lstLightsVetor[i];
            if (light.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_GREEN.ToLower().Trim()) >= 0)
            {
                // Green and red markers each get a steady light, a strobe and a trail on the
                // steady light: the right trail for green, the left trail for red.
                GameObject lightGreenObj = createLight(light, BuilderVARIABLES.LIGHT_GREEN, dist, false, true);
                createLight(light, BuilderVARIABLES.LIGHT_BLINK, dist, true, true);

                createTrail(lightGreenObj.transform, "TRAIL_RIGHT", matTrail);
            }
            if (light.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_RED.ToLower().Trim()) >= 0)
            {
                GameObject lightRed = createLight(light, BuilderVARIABLES.LIGHT_RED, dist, false, true);
                createLight(light, BuilderVARIABLES.LIGHT_BLINK, dist, true, true);

                createTrail(lightRed.transform, "TRAIL_LEFT", matTrail);

            }
            if (light.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_FAROL.ToLower().Trim()) >= 0)
            {
                createLight(light, BuilderVARIABLES.LIGHT_FAROL, dist, false, false);
            }
            // A marker matched by the blink key gets a non-strobe light, unlike the strobe added
            // alongside green and red.
            if (light.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_BLINK.ToLower().Trim()) >= 0)
            {
                createLight(light, BuilderVARIABLES.LIGHT_BLINK, dist, false, false);
            }
            if (light.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_TRANSPONDER.ToLower().Trim()) >= 0)
            {
                createLight(light, BuilderVARIABLES.LIGHT_TRANSPONDER, dist, false, false);
            }
            if (light.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_WHITE.ToLower().Trim()) >= 0)
            {
                createLight(light, BuilderVARIABLES.LIGHT_WHITE, dist, false, false);
            }
        }
    }
    /// <summary>
    /// Spawns the light prefab under objMesh at its position, then sets the blink options and flare
    /// size. The prefab must contain a LightBlinking on itself or a child.
    /// </summary>
    private GameObject createLight(GameObject objMesh, string name, float dist, bool isStrobe, bool projectOnFloor)
    {
        GameObject objLight = GameObject.Instantiate(lightAircraft);
        objLight.name = name;
        // Square brackets are stripped from the new name; for example, a name "[ABC]" becomes
        // "ABC".
        removeChavesFromName(objLight);
        objLight.transform.parent = objMesh.transform;
        setToSamePosition(objLight, objMesh);

        LightBlinking lightBlinking = objLight.GetComponentInChildren<LightBlinking>();
        if (lightBlinking == null)
        {
            lightBlinking = objLight.GetComponent<LightBlinking>();
        }
        lightBlinking.isStrobe = isStrobe;
        lightBlinking.projectOnFloor = projectOnFloor;
        lightBlinking.setFlareBig(dist);
        return objLight;
    }
    #endregion

    #region sounds
    /// <summary>
    /// Loads every audio clip from Resources into the sound objects and into the managers on this
    /// GameObject.
    /// </summary>
    public void sounds()
    {
        soundFar.GetComponent<AudioSource>().clip = (AudioClip) Resources.Load("AircraftCreator/Sounds/" + Sound_far);
        soundStage1.GetComponent<AudioSource>().clip = (AudioClip) Resources.Load("AircraftCreator/Sounds/" + Sound_stage1);
        soundStage2.GetComponent<AudioSource>().clip = (AudioClip) Resources.Load("AircraftCreator/Sounds/" + Sound_stage2);
        AudioClip turbineOff = (AudioClip)Resources.Load("AircraftCreator/Sounds/" + Sound_engineOff);
        AudioClip starter = (AudioClip)Resources.Load("AircraftCreator/Sounds/" + Sound_starter);
        // Every TurbineManager registered by engines() gets the same shut-off and starter clips.
        for (int i = 0; i < lstTurbinesVetor.Length; i++)
        {
            GameObject turbineEngine = lstTurbinesVetor[i];
            TurbineManager turbine = turbineEngine.GetComponent<TurbineManager>();
            turbine.turningOff.clip = turbineOff;
            turbine.starter.clip = starter;
        }

        // Only the seat-belt and explosion objects are optional; the other sound objects and the
        // flap, gear and reverse managers below must be present.
        if (soundSeatBelt != null)
        {
            soundSeatBelt.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_SeatBelt");
        }
        if (soundExplosion != null)
        {
            soundExplosion.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_Explosion");
        }
        soundPeopleTalking.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_PeopleTalking");
        soundPeopleScreaming.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_PeopleScreaming");
        soundWindSounds.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_WindSounds");
        soundRoll.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_PlaneRoll");
        soundAirframestress.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_AirframeStress");

        //Override flaps sounds
        AudioClip dingSound = (AudioClip)Resources.Load("AircraftCreator/Sounds/B747_DingSound");

        FlapManager flapManager = GetComponent<FlapManager>();
        flapManager.flapSound.clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/B747_FlapSound");
        flapManager.dingSound.clip = dingSound;


        //Override gear Sounds
        GearManager gearManager = GetComponent<GearManager>();
        gearManager.gearSound.clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/B747_GearSound");

        ReverseManager reverseManager = GetComponent<ReverseManager>();
        reverseManager.reverseSound.clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/B747_ReverseSound");

    }
    #endregion

    #region print util debug-write-zeroing
    /// <summary>
    /// Puts toMove at baseObj's world position and gives it the aircraft root's orientation, then
    /// returns it to its previous parent without changing its world pose.
    /// </summary>
    private void setToSamePosition(GameObject toMove, GameObject baseObj)
    {
        Transform ancestor = toMove.transform.parent;

        // Zeroing local values under baseObj copies baseObj's world position and rotation.
        toMove.transform.parent = baseObj.transform;
        toMove.transform.localPosition = Vector3.zero;
        toMove.transform.localEulerAngles = Vector3.zero;

        // Reparenting keeps the world position; zeroing the local Euler angles here lines the
        // rotation up with the aircraft root instead of baseObj.
        toMove.transform.parent = transform;
        toMove.transform.localEulerAngles = Vector3.zero;

        toMove.transform.parent = ancestor;
    }
    /// <summary>
    /// Writes the cleaned name back onto the object and also returns it.
    /// </summary>
    private string removeChavesFromName(GameObject obj)
    {
        obj.name = obj.name.Replace("[", string.Empty);
        obj.name = obj.name.Replace("]", string.Empty);
        return obj.name;
    }
    #endregion
}
