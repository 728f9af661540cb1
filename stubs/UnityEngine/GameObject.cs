// Stand-in for the Unity engine, written from the game's calls: the GameObject and the scene it lives in.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GameObject : Object {
		// Every live GameObject, in creation order: the frame loop runs their behaviours in this order.
		internal static List<GameObject> scene = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name = "New Game Object", params Type[] types) {
			this.name = name;
			transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			scene.Add(this);
			foreach (Type type in types) {
				if (type != typeof(RectTransform)) {
					AddComponent(type);
				}
			}
		}

		// The first active GameObject of that name.
		public static GameObject Find(string name) {
			return scene.Find(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
		}

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// This stub only sets the flag; Unity also calls OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		/// <summary>
		/// This stub calls no Awake or OnEnable on the new component, unlike Unity.
		/// </summary>
		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (Component component in components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null) {
					behaviour.call(methodName, value);
				}
			}
		}

		internal GameObject clone(Transform parent) {
			GameObject clone = (GameObject)MemberwiseClone();
			clone.components = new List<Component>();
			foreach (Component component in components) {
				clone.components.Add(component.copy(clone));
			}
			clone.transform = (Transform)clone.components[0];
			clone.transform.children = new List<Transform>();
			clone.transform.parentTransform = parent;
			if (parent != null) {
				parent.children.Add(clone.transform);
			}
			scene.Add(clone);
			foreach (Transform child in transform.children) {
				child.gameObject.clone(clone.transform);
			}
			return clone;
		}

		/// <summary>
		/// Removal is immediate in this stub; Unity's Destroy waits until the end of the current
		/// frame.
		/// </summary>
		internal override void destroy() {
			destroyed = true;
			scene.Remove(this);
			foreach (Component component in components) {
				component.destroyed = true;
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.destroy();
			}
			if (transform.parent != null) {
				transform.parent.children.Remove(transform);
			}
		}
	}
}
