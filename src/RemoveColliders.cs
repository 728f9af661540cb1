/*
 * Runs whenever the editor draws gizmos and recursively deletes box, mesh, capsule and sphere
 * colliders from all descendants of this object; colliders on the object itself stay.
 */
using UnityEngine;

public class RemoveColliders : MonoBehaviour {

	private void OnDrawGizmos() {
		removeCollider (transform);
	}

	private void removeCollider(Transform parent){
		// Deeper levels are stripped before this child's own colliders.
		foreach(Transform child in parent){
			if(child.childCount>0){
				removeCollider(child);
			}
			BoxCollider box = child.GetComponent<BoxCollider>();
			if(box) {
				DestroyImmediate(box);
			}
			MeshCollider mesh = child.GetComponent<MeshCollider>();
			if(mesh) {
				DestroyImmediate(mesh);
			}
			CapsuleCollider capsule = child.GetComponent<CapsuleCollider>();
			if(capsule) {
				DestroyImmediate(capsule);
			}
			SphereCollider sphere = child.GetComponent<SphereCollider>();
			if(sphere) {
				DestroyImmediate(sphere);
			}
		}
	}
}
