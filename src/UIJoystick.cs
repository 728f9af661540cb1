using UnityEngine;

/// <summary>
/// Reads the first touch as a quadrant around the joystick's position: "TopLeft", "TopRight",
/// "BottomLeft", "BottomRight", or "NA" with no touch. delay counts the seconds the same quadrant
/// is held.
/// </summary>
public class UIJoystick : MonoBehaviour {
	public static string text = "NA";
	public static float delay = 0;

	void Update () {
		string previousText = text;
		text = "NA";

		if(Input.touchCount > 0){
			Vector2 touch = Input.GetTouch(0).position;
			Vector3 center = transform.position;

			if(touch.y >= center.y){
				if(touch.x < center.x){
					text = "TopLeft";
				}else{
					text = "TopRight";
				}
			}else{
				if(touch.x < center.x){
					text = "BottomLeft";
				}else{
					text = "BottomRight";
				}
			}
		}

		if(text == previousText){
			delay += Time.deltaTime;
		}else{
			delay = 0;
		}
	}
}
