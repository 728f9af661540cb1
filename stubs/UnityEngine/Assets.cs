// Stand-in for the Unity engine, written from the game's calls: assets, renderers and colliders.
// Animation and audio are not played: these types record what they were told.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class TextAsset : Object {
		public byte[] bytes;
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets[propertyName]; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material instance;

		// The renderer's own material, made on first use.
		public Material material { get { return instance ?? (instance = new Material()); } }

		internal override void cloned() {
			instance = null;
		}
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
	}

	public class MeshCollider : Collider {
	}

	public class CapsuleCollider : Collider {
	}

	public class SphereCollider : Collider {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		// How many times Play was called.
		public int plays;

		public void Play() {
			plays++;
		}
	}

	public class Animator : Behaviour {
		public float speed = 1;
		// The state last cross-faded to.
		public string playing;
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0; }
		public void CrossFade(string stateName, float transitionDuration) { playing = stateName; }

		internal override void cloned() {
			floats = new Dictionary<string, float>();
		}
	}

	public enum WrapMode { Default, Once, Loop }

	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationState {
		public int layer;
		public float speed = 1;
		public WrapMode wrapMode;
		internal bool running;
	}

	public class Animation : Behaviour {
		// The clip last played or cross-faded to.
		public string playing;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) {
					states[name] = new AnimationState();
				}
				return states[name];
			}
		}

		public void Play(string name) { CrossFade(name, 0); }

		// No fading: the clips that the mode stops (those on the clip's layer, or all) stop at once.
		public void CrossFade(string name, float fadeLength, PlayMode mode = PlayMode.StopSameLayer) {
			AnimationState clip = this[name];
			foreach (AnimationState state in states.Values) {
				if (mode == PlayMode.StopAll || state.layer == clip.layer) {
					state.running = false;
				}
			}
			clip.running = true;
			playing = name;
		}

		public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].running; }

		internal override void cloned() {
			states = new Dictionary<string, AnimationState>();
		}
	}

	public struct Keyframe {
		public float time;
		public float value;

		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}
	}

	// Straight lines between the keys, held flat before the first and after the last.
	public class AnimationCurve {
		Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		public float Evaluate(float time) {
			if (time <= keys[0].time) {
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
