using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so attaching this changes nothing.
/// </summary>
public class PleaseWait : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
