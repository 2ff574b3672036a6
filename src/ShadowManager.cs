/*
 * Keeps a shadow mesh under the plane. Initialize finds the plane and its wheels and hides the
 * mesh. After 0.1 s it disables a sibling camera and moves the parent, detached, to the world
 * origin; after 0.2 s it shows the mesh. Each frame it may raycast down from the second wheel and
 * store the hit height, then places the mesh at the plane's x and z at that height, facing
 * straight down with the plane's heading.
 */
using UnityEngine;

public class ShadowManager : MonoBehaviour {
	private TGPlaneControl planeControl;
    /// <summary>
    /// Static, so every instance and any other code share the last hit height.
    /// </summary>
    public static float altitudeShadow = 0;
	private Transform planeTransform;
	private Vector3 desloc;
    private TerrainScript terrainScript;
    private float deslocYHasToBe = -9999;
    private TGWheelsManager wheels;
    private Camera camera;
    private MeshRenderer myRender;

	// Use this for initialization
    public void Initialize() {

	    planeControl = FindObjectOfType<TGPlaneControl>();
        wheels = planeControl.GetComponent<TGWheelsManager>();

		// The camera is searched for under the parent, so the shadow needs a parent with a camera
		// below it.
		camera = transform.parent.GetComponentInChildren<Camera>();
	    planeTransform = planeControl.transform;
	    desloc = Vector3.zero;
        
        myRender = GetComponent<MeshRenderer>();
        myRender.enabled = false;

        Invoke("killCameraRender", 0.1f);
        Invoke("enableMesh", 0.2f);

        
	}

    void enableMesh() {
        myRender.enabled = true;
    }

    void killCameraRender() {
	    camera.enabled = false;
	    // Detaching and resetting the parent makes the localPosition set in Update line up with
	    // world coordinates.
	    transform.parent.parent = null;
	    transform.parent.position = Vector3.zero;
	    transform.parent.rotation = Quaternion.identity;
    }

    int ctdRaycast = 0;
    RaycastHit hit;
    public LayerMask collisionLayers;

    // Update is called once per frame
	void Update () {
        
        // Update does nothing until Initialize has run.
        if (planeControl == null) {
            return;
        }
          
        //pega todos os objeto embaixo
        ctdRaycast++;
        
        int accurateEvery = 50;
        if (planeControl.grounded) {
            accurateEvery = 2;
        }


        // In the air, casts run on frames 50, 100, 150 and so on; on the ground, every other
        // frame.
        if (ctdRaycast % accurateEvery == 0) {
            Vector3 down = wheels.wheels[1].transform.TransformDirection(Vector3.down);
            // A miss within 50 units keeps the previous altitudeShadow.
            if (Physics.Raycast(wheels.wheels[1].transform.position, down, out hit, 50, collisionLayers)) {
                Debug.Log(hit.transform.gameObject.name);
                altitudeShadow = hit.point.y;
            }
        }


        //essa daqui fica perpendicular ao chao
		desloc = transform.localEulerAngles;
		// Fixed at 90 on x so the mesh lies flat; y follows the plane's heading.
		desloc.x = 90;
		desloc.y = planeTransform.eulerAngles.y;
		desloc.z = 0;
		transform.localEulerAngles = desloc;
		
        //essa daqui posição anda pra onde o aviao vai
		desloc = transform.localPosition;
		desloc.x = planeTransform.position.x;

        //e sobe pra shadeow não ficar presa no chão
        if (altitudeShadow > 800) {
            //altitude shadow jamais pode ser maior que a posição do aviao.
            altitudeShadow = altitudeShadow > planeControl.transform.position.y? planeControl.transform.position.y : altitudeShadow;
        }

		desloc.y = altitudeShadow;
		desloc.z = planeTransform.position.z;
		transform.localPosition = desloc;
	}

    public void desactivateShadow() {
        GetComponent<MeshRenderer>().enabled = false;
      
    }

    public void ActivateShadow()
    {
        GetComponent<MeshRenderer>().enabled = true;

    }
}
