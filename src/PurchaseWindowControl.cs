/*
 * Button handlers for a window shown when play ends, acting on objects held in
 * Settings.initializedMap. continueEndGame resumes play for 50 gems, and notThanks ends the
 * session by recording the score and showing a reduced end menu with input turned off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseWindowControl : MonoBehaviour {

	public void purchaseGems(){
		Settings.initializedMap.shop.gameObject.SetActive (true);
	}

	public void continueEndGame(){
		int gems = PlayerPrefs.GetInt ("Gems");
		// Gems are read from the PlayerPrefs key Gems: 70 leaves 20 and resumes play, while 40
		// spends nothing and opens the shop.
		if (gems >= 50) {
			PlayerPrefs.SetInt("Gems",gems-50);
			TimeLimit.delta-= 30;
			Settings.initializedMap.controller.gameObject.SetActive(true);
			Settings.initializedMap.uiController.gameObject.SetActive(true);
			gameObject.SetActive(false);
		} else {
			Settings.initializedMap.shop.gameObject.SetActive (true);
		}
	}


	public void notThanks(){
		Settings.updateScore (Settings.currentMap);
		Settings.initializedMap.endMenu.gameObject.SetActive (true);
		Settings.initializedMap.endMenu.FindChild("Leave Area").gameObject.SetActive(false);
		Settings.initializedMap.endMenu.FindChild("Try Again").gameObject.SetActive(false);
		Settings.initializedMap.endMenu.FindChild("CharacterSelect").gameObject.SetActive(false);
		Settings.initializedMap.controller.gameObject.SetActive(false);
		Settings.initializedMap.uiController.gameObject.SetActive(false);
		Settings.playerOne.GetComponent<PlayerController> ().enabled = false;
		Settings.initializedMap.buyTime.gameObject.SetActive(false);

	}
}
