/*
 * Holds display and timing settings for a pilot portrait that works alongside a Speaker component.
 * Start fetches that Speaker from the same object. Each frame, while neither text has content,
 * elapsed time is added to leaveDelta.
 */
using UnityEngine;

public class Pilot : MonoBehaviour {

	public Texture2D pilot;
	bool speek = false;

	float targetSize = 0;

	public int x = 0;
	public int y = 0;
	public int spriteSizeX = 0;
	public int spriteSizeY = 0;

	float finalSize = 0.003f;

	float targetSizeCurrent = 0;

	public string textToSpeech = string.Empty;

	public Vector2 size = new Vector2(0.05f, 0.05f);
	public Vector2 pos = new Vector2(0.5f, 0.5f);

	public int x_span = 1;
	public int y_span = 1;

	public Speaker sp;

	float talkDelay = 0.075f;
	float talkDelta = 0;

	float uvOffset = 0.004f;

	float leaveDelta = 0;
	float leaveDelay = 1;

	// Use this for initialization
	void Start () {
		targetSize = 0;

		sp = this.GetComponent<Speaker>();
	}
	
	// Update is called once per frame
	void Update () {

		// This needs sp to be set by Start. If either text has content, the frame adds nothing.
		if(textToSpeech.Length == 0 && sp.text.Length == 0){
			leaveDelta += Time.deltaTime;
		}
	}
}
