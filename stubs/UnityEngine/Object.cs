// Stand-in for the Unity engine, written from the game's calls: objects, components and behaviours.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// False for null and for a destroyed object, as in "if (animator)".
		public static implicit operator bool(Object obj) {
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		// Clones the GameObject with its components and children; a component gives the clone's own.
		public static Object Instantiate(Object original) {
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			GameObject clone = source.clone(null);
			if (component != null) {
				return clone.components[source.components.IndexOf(component)];
			}
			return clone;
		}

		public static void Destroy(Object obj) {
			obj.destroy();
		}

		public static void DestroyImmediate(Object obj) {
			obj.destroy();
		}

		internal virtual void destroy() {
			destroyed = true;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}

		internal Component copy(GameObject owner) {
			Component clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			clone.cloned();
			return clone;
		}

		// Per-instance state that a clone must not share with its original.
		internal virtual void cloned() {
		}

		internal override void destroy() {
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) {
			Console.WriteLine(message);
		}

		internal bool runs { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		internal override void cloned() {
			started = false;
		}

		// Unity's callbacks and SendMessage find the method by name, public or not.
		internal void call(string methodName, object value = null) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}
}
