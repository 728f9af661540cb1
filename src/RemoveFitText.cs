/*
 * On the first gizmo draw, turns off rich text and best fit on each descendant Text, then destroys
 * this component so it runs once.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveFitText : MonoBehaviour {

	void OnDrawGizmos () {
		RemoveText (transform);
		DestroyImmediate (GetComponent<RemoveFitText>());
	}

	private void RemoveText(Transform parent){
		foreach(Transform child in parent){
			if(child.childCount>0){
				RemoveText (child);
			}
			Text mytext = child.GetComponent<Text>();
			if(mytext) {
				mytext.supportRichText = false;
				mytext.resizeTextForBestFit = false;
			}
		}
	}
}
