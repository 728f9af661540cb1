/*
 * Buttons for an offer to buy a world: close restores the controller and UI, purchaseWorld opens
 * the shop, and notThanks loads the OverWorld scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseWorldDialogue : MonoBehaviour {

	public void close(){
		Settings.initializedMap.uiController.gameObject.SetActive(true);
		Settings.initializedMap.controller.gameObject.SetActive(true);
		gameObject.SetActive(false);
	}

	public void purchaseWorld(){
		Settings.initializedMap.shop.gameObject.SetActive (true);
	}

	public void notThanks(){
		Application.LoadLevel ("OverWorld");
	}
}
