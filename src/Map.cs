using UnityEngine;

/// <summary>
/// The loaded map's objects that the scripts reach through Settings.initializedMap.
/// </summary>
public class Map : MonoBehaviour {
	public Transform bossDir;
	public Transform shop;
	public Transform controller;
	public Transform uiController;
	public Transform endMenu;
	public Transform buyTime;
	public Transform characterMeshes;
	public Transform tempDir;
	public Transform KegLimit;
}
