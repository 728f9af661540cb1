/*
 * Periodically tilts the object about its z axis: a timer waits jiggleDelay seconds, then plays
 * the enter curve over speed seconds and scales it by influence into an angle in degrees.
 */
using UnityEngine;

public class ButtonJiggle : MonoBehaviour
{
	public bool jiggle = true;
	public float jiggleDelay;
	private float jiggleDelta;

	public float influence = 1;
	public AnimationCurve enter;
	public float speed = 1;

	private int state;
	private float delta;
	private float pos;

	void Start ()
	{
		// A random start phase keeps copies from jiggling in step.
		jiggleDelta = Random.Range(0,jiggleDelay); //Randomizes the jiggle timer	
	}
	
	void Update () {

		if (state == 0)
		{
			if (jiggle)
			{
				jiggleDelta += Time.deltaTime;
				if (jiggleDelta >= jiggleDelay)
				{
					jiggleDelta = 0;
					state = 1;
				}
			}
		}else if (state == 1) {
			delta += Time.deltaTime/speed;

			pos = enter.Evaluate (delta);

			if (delta >= 1) {
				delta = 0;
				pos = enter.Evaluate (1);
				state = 0;
			}
		}

		transform.localRotation = Quaternion.Euler (new Vector3(0,0,pos*influence));
	}
}
