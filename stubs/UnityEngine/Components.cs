// Stand-in for the engine's built-in components: Rigidbody2D, colliders, Collision2D,
// SpriteRenderer, Sprite (a named blank), Camera, AudioSource, Animation with its clips, Animator.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool simulated = true;
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
	}

	public class Collision2D {
		public GameObject gameObject { get; }
		public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
	}

	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public bool enabled = true;
	}

	/// <summary>An orthographic camera, 10 units high, 9:16.</summary>
	public class Camera : Behaviour {
		/// <summary>
		/// Fixed here; Unity's aspect follows the screen.
		/// </summary>
		public float orthographicSize = 5f, aspect = 9f / 16f;

		public static Camera main => Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	/// <summary>
	/// A clip: a length, optionally an alpha from/to for the Graphic on its object, optionally
	/// events (time, method name) sent to its object.
	/// </summary>
	public class AnimationClip : Object {
		public float length;
		public float? alphaFrom, alphaTo;
		public List<(float time, string method)> events = new List<(float, string)>();
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		private AnimationClip playing;
		private float playTime;

		public bool isPlaying => playing != null;
		public AnimationClip GetClip(string name) => clips.FirstOrDefault(c => c.name == name);
		public void Play() => Play(clip);
		public void Play(string name) => Play(GetClip(name));
		public void Stop() => playing = null;

		void Play(AnimationClip c) {
			playing = c;
			playTime = 0;
		}

		internal void Tick(float dt) {
			if (playing == null)
				return;
			AnimationClip c = playing;
			float from = playTime;
			playTime += dt;
			Graphic graphic = GetComponent<Graphic>();
			if (c.alphaTo.HasValue && graphic != null) {
				Color color = graphic.color;
				// Only the Graphic's alpha is animated, linearly; Unity clips animate any property
				// along curves.
				color.a = Mathf.Lerp(c.alphaFrom.Value, c.alphaTo.Value, c.length > 0 ? playTime / c.length : 1);
				graphic.color = color;
			}
			if (playTime >= c.length)
				playing = null;
			foreach (var e in c.events.Where(e => e.time >= from && (e.time < playTime || playTime >= c.length)).ToList())
				foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
					Engine.Send(b, e.method);
		}
	}

	public class Animator : Behaviour {
		/// <summary>
		/// Only bools are kept here; no states or transitions run, unlike Unity's Animator.
		/// </summary>
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		internal override void Copied() => bools = new Dictionary<string, bool>(bools);
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
	}
}
