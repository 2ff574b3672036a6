/*
 * Adjusts the propeller setup at start, working from the TurbineManager found in the children. It
 * disables the renderer of the first turbine sibling whose name contains object011, and of the
 * first turbine child whose name contains helice_3pas; names are matched without regard to case.
 * It then moves the first object011 found under the turbine's grandparent onto the turbine and
 * makes it HeliceChangeFade's renderHelice. Finally it sets every renderSpin object to scale 3.
 * Each search stops at its first match.
 */
using UnityEngine;

public class TGME109 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		TurbineManager turbineManager = this.GetComponentInChildren<TurbineManager>();
		
		int lenparent = turbineManager.transform.parent.childCount;
		for(int iByBy=0;iByBy<lenparent;iByBy++){
			Transform father = turbineManager.transform.parent.GetChild(iByBy);
			
			if(father.name.ToLower().IndexOf("object011") >=0){
				father.GetComponent<MeshRenderer >().enabled = false;
				break;
			}
		}//for
		
		int leng = turbineManager.transform.childCount;
		for(int iByBy=0;iByBy<leng;iByBy++){
			Transform child = turbineManager.transform.GetChild(iByBy);
			if(child.name.ToLower().IndexOf("helice_3pas")>=0){
				child.GetComponent<MeshRenderer >().enabled = false;
				break;
			}
		}//for
		
		int leng2 = turbineManager.transform.parent.parent.childCount;
		for(int iByBy=0;iByBy<leng2;iByBy++){
			Transform child = turbineManager.transform.parent.parent.GetChild(iByBy);
			
			if(child.name.ToLower().IndexOf("object011") >=0){
				child.transform.parent = turbineManager.transform;
				HeliceChangeFade heliceChangeFade = turbineManager.GetComponent<HeliceChangeFade>();
				heliceChangeFade.renderHelice = child.GetComponent<MeshRenderer>();
				for(int indice=0;indice<heliceChangeFade.renderSpin.Length;indice++){
					heliceChangeFade.renderSpin[indice].transform.localScale = new Vector3(3, 3, 3);
				}
				break;
			}
		}//for
		
		
		
	}//void
	
}
