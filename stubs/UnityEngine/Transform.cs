// Stand-in for the Unity engine, written from the game's calls: the transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Reparenting keeps the world position and rotation.
		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		/// <summary>
		/// Unity keeps the world scale too when reparenting; this stub restores only world position
		/// and rotation, and localScale stays as it was.
		/// </summary>
		public void SetParent(Transform newParent) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			position = worldPosition;
			rotation = worldRotation;
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.toWorld(localPosition); }
			set { localPosition = parent == null ? value : parent.toLocal(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		public Transform root { get { return parent == null ? this : parent.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		// Follows a path of child names, "a/b/c"; null where a name is missing.
		public Transform FindChild(string path) {
			Transform found = this;
			foreach (string childName in path.Split('/')) {
				found = found.children.Find(child => child.name == childName);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		Vector3 toWorld(Vector3 point) {
			Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			Vector3 inParent = localPosition + localRotation * scaled;
			return parent == null ? inParent : parent.toWorld(inParent);
		}

		Vector3 toLocal(Vector3 point) {
			Vector3 inParent = parent == null ? point : parent.toLocal(point);
			Vector3 scaled = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(scaled.x / localScale.x, scaled.y / localScale.y, scaled.z / localScale.z);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}
}
