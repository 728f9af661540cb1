/*
 * Holds one text string, which starts empty.
 */
using UnityEngine;

public class Speaker : MonoBehaviour {
	public string text = string.Empty;
}
