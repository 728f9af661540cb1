using UnityEngine;

/// <summary>
/// The on-screen A and B buttons. A and B are 0 while the button is up, 1 on the first frame it is
/// held and count up while it stays held, so a press acts once.
/// </summary>
public class Controller : MonoBehaviour {
	public ButtonController buttonA;
	public ButtonController buttonB;

	public int A = 0;
	public int B = 0;

	void Update () {
		A = held(buttonA, A);
		B = held(buttonB, B);
	}

	int held(ButtonController button, int frames){
		if(button.active){
			return frames + 1;
		}
		return 0;
	}
}
