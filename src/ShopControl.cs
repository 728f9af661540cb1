/*
 * Hides this shop object when closeWindow is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopControl : MonoBehaviour {

	public void closeWindow () {
		gameObject.SetActive (false);
	}
}
