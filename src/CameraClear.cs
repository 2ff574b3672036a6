/*
 * Hides the aircraft's own meshes while this camera is active and shows them again when it is
 * left. The first enable records every MeshRenderer and SkinnedMeshRenderer under TGPlaneControl
 * that is enabled at that moment, and later calls reuse those lists. Renderers that were off at
 * that point are never switched on by disable.
 */
using UnityEngine;
using System.Collections;

public class CameraClear : AircraftCamera {
	private System.Collections.ArrayList listToDisable;
	private System.Collections.ArrayList listToDisableSkinned;
	private GameObject pivotCamera;
	
	public override void init() {
		if (alreadyInited()) return;
	}
	
	
	public override void enable() {
		if (listToDisable == null) {
			listToDisable = new System.Collections.ArrayList();
			listToDisableSkinned = new System.Collections.ArrayList();

			TGPlaneControl planeControl = FindObjectOfType<TGPlaneControl>();
			MeshRenderer[] arrMesh = planeControl.GetComponentsInChildren<MeshRenderer>();
			for (int i=0; i<arrMesh.Length; i++) { 
				if (arrMesh[i].enabled) listToDisable.Add(arrMesh[i]);
			}
			SkinnedMeshRenderer[] arrSmesh = planeControl.GetComponentsInChildren<SkinnedMeshRenderer>();
			for (int i=0; i<arrSmesh.Length; i++) { 
				if (arrSmesh[i].enabled) listToDisableSkinned.Add(arrSmesh[i]);
			}
		}

		MouseLook look = GetComponent<MouseLook>();
		if (look != null)
			look.centerView();
		
		enableDisableList(false);
		GameCamera.isCameraCockpit = true;
	}
	
	public override void disable() {
		enableDisableList(true);
		GameCamera.isCameraCockpit = false;
	}
	
	private void enableDisableList(bool status) {
		// Before the first enable the lists do not exist, so disable does nothing.
		if (listToDisable == null) return;
		
		for (int i=0; i<listToDisable.Count; i++) {
			MeshRenderer mr = (MeshRenderer) listToDisable[i];
			mr.enabled = status;
		}
		for (int i=0; i<listToDisableSkinned.Count; i++) {
			SkinnedMeshRenderer mr = (SkinnedMeshRenderer) listToDisableSkinned[i];
			mr.enabled = status;
		}
	}
}
