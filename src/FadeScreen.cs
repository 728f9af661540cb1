/*
 * Holds only a static fadeIn flag, which Level resets to false.
 */
using UnityEngine;

public class FadeScreen : MonoBehaviour {
	public static bool fadeIn = false;
}
