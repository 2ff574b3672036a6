/*
 * The game's glue to the Unibill billing plug-in: it starts the plug-in
 * and hands each completed store purchase to InAppManager.finished with its receipt.
 */
using UnityEngine;

public class UnibillController : MonoBehaviour {
	void Start () {
		Unibiller.onPurchaseCompleteEvent += onPurchaseComplete;
		Unibiller.Initialise();
	}

	void OnDestroy () {
		Unibiller.onPurchaseCompleteEvent -= onPurchaseComplete;
	}

	private void onPurchaseComplete (PurchaseEvent e) {
		InAppManager.finished(e.PurchasedItem.Id, e.Receipt);
	}
}
