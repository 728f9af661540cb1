using UnityEngine;

/// <summary>
/// Counts the seconds played in the level (delta) against the level's limit (timeLimit).
/// </summary>
public class TimeLimit : MonoBehaviour {
	public static float delta = 0;
	public static float timeLimit = 0;

	void Update () {
		delta += Time.deltaTime;
	}
}
