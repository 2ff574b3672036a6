/*
 * Base for HUD scripts: Start calls init, and alreadyInited returns the flag's previous value,
 * then sets it.
 */
using UnityEngine;

	public abstract class HUDScript : MonoBehaviour
	{
		[HideInInspector]
	  bool inited;

		public abstract void init();
	
	  void Start() {
	    init();
	  }
	  
	  public bool alreadyInited() {
	    bool state = this.inited;
	    this.inited = true;
	    return state;
	  }
	}
