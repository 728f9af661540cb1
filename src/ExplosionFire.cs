using UnityEngine;

/// <summary>
/// A placed keg: who placed it, how far its fire reaches, and whether it was kicked and which way.
/// </summary>
public class ExplosionFire : MonoBehaviour {
	public bool kicked = false;
	public Vector3 kickDirection = Vector3.zero;
	public PlayerController pc;
	public int fireLength = 1;
	public bool bossKeg = false;
}
