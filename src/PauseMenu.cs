/*
 * Handles the buttons of a pause menu, where each action must be confirmed in a message box before
 * a scene is loaded. Each public action method records a pending state, plays a sound and calls
 * messageBox, which hides the menu's children and spawns the dialog. Update then polls the shared
 * MessageBox.answer every frame. A yes answer restores normal time and loads that state's scene,
 * and a no answer calls unpause to resume play.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	private float delay;
	private float delta;
	/// <summary>
	/// 0 means no choice is pending; 1 to 4 record which menu action awaits confirmation and select
	/// the scene that Update loads.
	/// </summary>
	private int state;
	public bool areyousure;
	public Transform pauseMenu;
	public Transform uiController;
	public Transform controller;
	public Transform areYouSure;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(state == 0) {
			return;
		}
		if(state == 1) {
			delta += Time.deltaTime;
			// A yes answer (1) counts only once delta reaches delay, while a no answer (-1) closes
			// the dialog at once.
			if(delta >= delay && MessageBox.answer == 1) {
				delta = 0;
				state = 0;
				Time.timeScale = 1;
				Application.LoadLevel("OverWorld");
			} else if(MessageBox.answer == -1) {
				unpause();
			}
		} else if(state == 2) {
			delta += Time.deltaTime;
			if(delta >= delay && MessageBox.answer == 1) {
				delta = 0;
				state = 0;
				Time.timeScale = 1;
				Application.LoadLevel("CharacterSelect");
			} else if(MessageBox.answer == -1) {
				unpause();
			}
		} else if(state == 3) {
			delta += Time.deltaTime;
			if(delta >= delay && MessageBox.answer == 1) {
				delta = 0;
				state = 0;
				Time.timeScale = 1;
				Application.LoadLevel("StartMenu");
			} else if(MessageBox.answer == -1) {
				unpause();
			}
		} else if(state == 4) {
			delta += Time.deltaTime;
			if(delta >= delay && MessageBox.answer == 1) {
				delta = 0;
				state = 0;
				Time.timeScale = 1;
				// With lives above zero the level is reloaded, otherwise the player goes to
				// OverWorld.
				if(PlayerPrefs.GetInt("lives") > 0) {
					Application.LoadLevel("World");
				} else {
					Application.LoadLevel("OverWorld");
				}
			} else if(MessageBox.answer == -1) {
				unpause();
			}
		}
	}

	public void leaveArea() {
		state = 1;
		messageBox();
		Settings.spawn(Settings.prefabSounds[0]);
	}
	public void changeCharacter() {
		state = 2;
		messageBox();
		Settings.spawn(Settings.prefabSounds[0]);
	}
	public void quit() {
		state = 3;
		messageBox();
		Settings.spawn(Settings.prefabSounds[0]);
	}
	public void restart() {
		state = 4;
		messageBox();
		Settings.spawn(Settings.prefabSounds[0]);
	}
	private void messageBox() {
		// Clears any earlier answer so Update waits for a fresh one.
		MessageBox.answer = 0;
		foreach (Transform tr in transform) {
			tr.gameObject.SetActive(false);
		}
		Transform box = Settings.spawn(Settings.messageBox);
		// The box is parented beside the menu rather than under it, because the menu's children
		// were just hidden.
		box.SetParent (transform.parent);
		box.localPosition = Vector3.zero;
		box.localRotation = Quaternion.Euler (Vector3.zero);
		box.localScale = new Vector3 (1, 1, 1);
		box.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 0);
	}
	public void unpause() {
		Settings.spawn(Settings.prefabSounds[0]);
		state = 0;
		Time.timeScale = 1;
		// Shows again the children that messageBox hid, so the menu is whole the next time it
		// opens.
		foreach (Transform tr in transform) {
			tr.gameObject.SetActive(true);
		}
		uiController.gameObject.SetActive(true);
		controller.gameObject.SetActive(true);
		gameObject.SetActive(false);
	}
}
