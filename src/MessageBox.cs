using UnityEngine;

/// <summary>
/// A yes/no box. Its buttons leave the answer (1 yes, -1 no) for whoever opened it, and close it.
/// </summary>
public class MessageBox : MonoBehaviour {
	public static int answer = 0;

	public void yes(){
		answer = 1;
		Destroy(gameObject);
	}

	public void no(){
		answer = -1;
		Destroy(gameObject);
	}
}
