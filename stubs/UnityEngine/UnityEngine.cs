// A plain stand-in for the Unity engine, which does not run here: only the members that src/ calls,
// plus Engine, which plays the engine's frame loop. It is not the engine and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
		t = Math.Clamp(t, 0f, 1f);
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}
}

public static class Mathf {
	public static float MoveTowards(float current, float target, float max_delta) =>
		Math.Abs(target - current) <= max_delta ? target : current + Math.Sign(target - current) * max_delta;
}

public static class Time {
	public static float timeScale = 1f, deltaTime;
}

public static class Random {
	static readonly System.Random source = new System.Random();
	public static int Range(int min, int max) => source.Next(min, max);
}

public class WaitForSeconds {
	public readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class GameObject {
	public string name, tag = "Untagged";
	public readonly Transform transform;
	internal readonly List<Component> components = new List<Component>();

	public GameObject(string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Engine.scene.Add(this);
	}

	public bool activeSelf { get; private set; } = true;
	/// <summary>
	/// SetActive changes only this flag here, unlike Unity, which also sends OnEnable or OnDisable.
	/// </summary>
	public void SetActive(bool value) => activeSelf = value;
	public override string ToString() => name;

	public T AddComponent<T>() where T : Component, new() {
		T component = new T { gameObject = this };
		components.Add(component);
		Engine.call(component, "Awake");
		return component;
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

	public static GameObject FindGameObjectWithTag(string tag) =>
		Engine.scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);

	public void SendMessage(string message, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
		send(new[] { this }, message, value, options);

	public void SendMessageUpwards(string message, SendMessageOptions options) {
		List<GameObject> chain = new List<GameObject>();
		for (Transform t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
		send(chain, message, null, options);
	}

	void send(IEnumerable<GameObject> to, string message, object value, SendMessageOptions options) {
		bool received = false;
		foreach (GameObject o in to)
			foreach (Component c in o.components.ToArray()) received |= Engine.call(c, message, value);
		if (!received && options == SendMessageOptions.RequireReceiver)
			Console.WriteLine($"SendMessage {message}({value}) has no receiver on {name}");
	}
}

public class Component {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	/// <summary>
	/// Inactive children are searched here too, unlike Unity, whose GetComponentInChildren skips
	/// inactive GameObjects by default.
	/// </summary>
	public T GetComponentInChildren<T>() {
		T found = GetComponent<T>();
		foreach (Transform child in transform.children)
			if (found == null) found = child.GetComponentInChildren<T>();
		return found;
	}
}

public class Transform : Component {
	public Vector3 position, eulerAngles;
	internal readonly List<Transform> children = new List<Transform>();
	Transform parent_transform;

	public Transform parent {
		get => parent_transform;
		set {
			parent_transform?.children.Remove(this);
			parent_transform = value;
			value?.children.Add(this);
		}
	}

	public void LookAt(Vector3 target) {
		float dx = target.x - position.x, dy = target.y - position.y, dz = target.z - position.z;
		float to_degrees = 180f / MathF.PI;
		eulerAngles = new Vector3(-MathF.Atan2(dy, MathF.Sqrt(dx * dx + dz * dz)) * to_degrees, MathF.Atan2(dx, dz) * to_degrees, 0f);
	}

	/// <summary>
	/// Adds the angles to eulerAngles, unlike Unity, which composes the rotation in local space.
	/// </summary>
	public void Rotate(float x, float y, float z) =>
		eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;
	public void StartCoroutine(IEnumerator routine) => Engine.resume(routine);
	public static void print(object message) => Console.WriteLine(message);
	/// <summary>
	/// Coroutines started by the destroyed object's scripts keep running in this stub, unlike
	/// Unity, which stops them on destruction.
	/// </summary>
	public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
}

public class Animator : Behaviour {}

public class AnimationClip {
	public float length;
}

public class AnimationState {
	public float length, speed = 1f, normalizedTime;
}

public class Animation : Behaviour {
	readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	internal AnimationState playing;

	public AnimationState this[string name] => states.GetValueOrDefault(name);
	public void AddClip(AnimationClip clip, string name) => states[name] = new AnimationState { length = clip.length };
	public void CrossFade(string name, float fade_length) => playing = states[name];

	public void Stop() {
		foreach (AnimationState state in states.Values) state.normalizedTime = 0f;
		playing = null;
	}
}

public class AudioClip {
	public string name;
	public float length;
}

public class AudioSource : Behaviour {
	public readonly List<AudioClip> played = new List<AudioClip>();
	internal readonly List<float> seconds_left = new List<float>();
	public bool isPlaying => seconds_left.Count > 0;

	public void PlayOneShot(AudioClip clip, float volume) {
		played.Add(clip);
		seconds_left.Add(clip.length);
		Console.WriteLine($"{gameObject.name} plays {clip.name} at volume {volume}");
	}
}

// The engine's part: one call to Step is one frame.
public static class Engine {
	public static readonly List<GameObject> scene = new List<GameObject>();
	internal static readonly List<GameObject> destroyed = new List<GameObject>();
	static readonly List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();
	static float clock;

	public static void Step(float seconds) {
		Time.deltaTime = seconds * Time.timeScale;
		clock += Time.deltaTime;
		// Only each object's own activeSelf is checked, so scripts under a deactivated parent
		// still get Start and Update, unlike Unity, which needs the whole hierarchy active.
		foreach (GameObject o in scene.ToArray())
			if (o.activeSelf)
				foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToArray())
					if (m.enabled) {
						if (!m.started) {
							m.started = true;
							call(m, "Start");
						}
						call(m, "Update");
					}
		foreach (var r in routines.ToArray())
			if (clock >= r.due) {
				routines.Remove(r);
				resume(r.routine);
			}
		foreach (GameObject o in scene)
			if (o.activeSelf)
				foreach (Component c in o.components) {
					if (c is Animation a && a.playing != null)
						a.playing.normalizedTime += Time.deltaTime * a.playing.speed / a.playing.length;
					if (c is AudioSource s)
						for (int i = s.seconds_left.Count - 1; i >= 0; i--)
							if ((s.seconds_left[i] -= seconds) <= 0f) s.seconds_left.RemoveAt(i);
				}
		foreach (GameObject o in destroyed) remove(o);
		destroyed.Clear();
	}

	public static void Clear() {
		scene.Clear();
		destroyed.Clear();
		routines.Clear();
		Time.timeScale = 1f;
	}

	static void remove(GameObject o) {
		foreach (Component c in o.components) call(c, "OnDestroy");
		foreach (Transform child in o.transform.children.ToArray()) remove(child.gameObject);
		scene.Remove(o);
	}

	internal static void resume(IEnumerator routine) {
		if (routine.MoveNext()) routines.Add((routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
	}

	internal static bool call(object target, string method, object value = null) {
		MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
		return m != null;
	}
}
