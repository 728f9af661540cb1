/*
 * Holds one static state integer, which Level resets to 0.
 */
using UnityEngine;

public class CinematicControl : MonoBehaviour {
	public static int state = 0;
}
