/*
 * If a scene object named SPACE01 exists, each of its mesh renderers gets one material:
 * materialExtra from this aircraft's TGAircraftCreator.
 */
using UnityEngine;

public class TG747SCATexture : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
		
		GameObject SPACE01 = GameObject.Find("SPACE01");
		
		if(SPACE01!=null){
			TGAircraftCreator aircraft = this.GetComponent<TGAircraftCreator>();  
			Material AircraftExtra = aircraft.materialExtra;
			
			
			
			MeshRenderer[] space01 =  SPACE01.GetComponentsInChildren<MeshRenderer>();
			
			for(int iByBy=0;iByBy<space01.Length;iByBy++){
				space01[iByBy].materials=new Material[1];
				space01[iByBy].material = AircraftExtra;
			}
				
			
			
		}
	}
}
