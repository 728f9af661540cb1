using UnityEngine;

/// <summary>
/// The HUD's values, written by the player every frame.
/// </summary>
public class UIController : MonoBehaviour {
	public int hP;
	public int speed;
	public int kegs;
	public int fire;
}
