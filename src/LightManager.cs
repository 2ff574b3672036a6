/*
 * Keeps a flare facing the game camera and can blink its child renderers, with size set from
 * aircraftSize at start.
 */
using UnityEngine;

public class LightManager : MonoBehaviour {
	
	public float blinkTime;//blinking rate - if other than zero, this light will blink
	public bool isBigFlare;
	MeshRenderer[] quads;

	public float aircraftSize;
	// Use this for initialization
	public bool isFarol;
	void Start () {
		setFlareBig (aircraftSize);
		InvokeRepeating("lookAt",0.2f,0.2f);
		if(isFarol){
			Light l = gameObject.GetComponentInChildren<Light>();
			// Moving the light under this object's parent keeps it from turning with the flare's
			// rotation.
			l.gameObject.transform.parent = gameObject.transform.parent;
		}
		if(blinkTime!=0){
			quads = gameObject.GetComponentsInChildren<MeshRenderer>();
			// A random first delay up to blinkTime keeps flares out of step; each blink shows for
			// 0.1 seconds before apagar hides it.
			InvokeRepeating("blink",Random.Range(0,blinkTime),blinkTime);
		}
	}

	private void blink(){
		for(int i=0;i<quads.Length;i++){
			quads[i].gameObject.SetActive(true);
		}
		Invoke("apagar",0.1f);
	}
	
	private void apagar(){
		for(int i=0;i<quads.Length;i++){
			quads[i].gameObject.SetActive(false);
		}	
	}

	Transform cameraTransform = null;
	private void lookAt(){
		// Until a camera is found, calls only search; afterward the flare faces along the camera's
		// back with its down as up.
		if(cameraTransform == null){
			GameCamera camera = GameObject.FindObjectOfType<GameCamera>();
			if(camera!=null){
				cameraTransform = camera.gameObject.transform;

			}
			
		}else{
			transform.LookAt (transform.position + cameraTransform.rotation * Vector3.back,
			                                cameraTransform.rotation * -Vector3.up);
		}

	}

	public void setFlareBig(float size){

		aircraftSize = size;
		isBigFlare = size > 15;
		float val = 2;
		transform.localScale = new Vector3( isBigFlare? val : 1,  isBigFlare? val : 1,  isBigFlare? val : 1);
		
	}
	
}
