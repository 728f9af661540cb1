/*
 * Holds only a flag for whether cinematic bars are on.
 */
using UnityEngine;

public class CinematicBars : MonoBehaviour {
	public bool cinematicOn = false;
}
