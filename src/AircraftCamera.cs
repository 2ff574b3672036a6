using UnityEngine;

/**
class interface para cada camera
*/
public abstract class AircraftCamera : MonoBehaviour {
	public int index;
	[HideInInspector]
	bool inited = false;

	public abstract void init();
	public abstract void enable();
	public abstract void disable();
	
	void Start () {
		init();
	}
	
	//retorna se a camera ja foi iniciada
	public bool alreadyInited() {
		bool aux = inited;
		inited = true;
		return aux;
	}
}
