// Stand-in for the rest of Unity that the scripts call: time, screen, input, camera, physics, sound,
// curves, materials, PlayerPrefs (kept in PlayerPrefs.txt), Resources and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}

	public static class Time {
		/// <summary>
		/// A fixed 0.02 seconds a frame here; in Unity deltaTime is the measured length of each
		/// frame.
		/// </summary>
		public const float deltaTime = 0.02f;
		public const float fixedDeltaTime = 0.02f;

		/// <summary>Seconds since the scene was loaded, at the start of this frame.</summary>
		public static float time { get; internal set; }
	}

	public static class Screen {
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;

		/// <summary>
		/// The fullscreen flag is ignored in this stub.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application {
		public static bool isEditor { get { return false; } }
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static bool mouseDown;
		internal static KeyCode? key;

		public static Vector3 mousePosition { get; internal set; }

		/// <summary>
		/// Only button 0 can be down in this stub; Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}

		public static bool GetKeyDown(KeyCode code) {
			return key == code;
		}
	}

	public class Camera : Behaviour {
		static Camera mainCamera;
		public float fieldOfView = 60f;

		/// <summary>The first camera that woke in the scene.</summary>
		public static Camera main { get { return mainCamera; } }

		void Awake() {
			// Camera.main here is the first camera awake; Unity returns the first enabled camera
			// tagged MainCamera.
			if (mainCamera == null || mainCamera.destroyed) {
				mainCamera = this;
			}
		}

		/// <summary>Pixels from the bottom left, and z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float pixels = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector3(Screen.width / 2f + p.x / p.z * pixels, Screen.height / 2f + p.y / p.z * pixels, p.z);
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public class PhysicMaterial : Object {
		public float bounciness;
	}

	/// <summary>A body of mass 1 moved each fixed step; the ground is y = 0, where it stops.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;

		public void AddForce(Vector3 force) {
			velocity += force * Time.fixedDeltaTime;
		}

		void FixedUpdate() {
			velocity = (velocity + Physics.gravity * Time.fixedDeltaTime) * (1 - Time.fixedDeltaTime * drag);
			Vector3 next = transform.position + velocity * Time.fixedDeltaTime;
			// Unity has no built-in ground; this stub stops any body that would pass below y = 0
			// and sets it on that plane.
			if (next.y < 0) {
				next = transform.position;
				next.y = 0;
				velocity = Vector3.zero;
			}
			transform.position = next;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName) {
			return offsets.TryGetValue(propertyName, out Vector2 offset) ? offset : Vector2.zero;
		}
	}

	public static class RenderSettings {
		public static Material skybox = new Material();
	}

	/// <summary>Plays for the clip's length, or for as long as its object is active when it loops.</summary>
	public class AudioSource : Behaviour {
		public float volume = 1f;
		public float length = 1f;
		public bool loop;
		public bool playOnAwake;
		bool playing;
		float playedTime;

		public bool isPlaying { get { return playing && gameObject.activeInHierarchy; } }

		public void Play() {
			playing = true;
			playedTime = 0f;
		}

		void Awake() {
			if (playOnAwake) {
				Play();
			}
		}

		void Update() {
			playedTime += Time.deltaTime;
			if (!loop && playedTime >= length) {
				playing = false;
			}
		}
	}

	public struct Keyframe {
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent = 0f, float outTangent = 0f) {
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>Hermite curve through its keys, held flat before the first and after the last.</summary>
	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		public float Evaluate(float time) {
			if (time <= keys[0].time) {
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++) {
				Keyframe a = keys[i - 1], b = keys[i];
				if (time <= b.time) {
					float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
					return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
						+ (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	/// <summary>Saved values, one "key=value" a line in PlayerPrefs.txt in the working folder.</summary>
	public static class PlayerPrefs {
		const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FILE)) {
						foreach (string line in File.ReadAllLines(FILE)) {
							int eq = line.IndexOf('=');
							if (eq > 0) {
								values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value) {
			Values[key] = value;
			// Every set rewrites the file at once, while Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			Save();
		}

		public static void DeleteAll() {
			Values.Clear();
			Save();
		}

		static void Save() {
			File.WriteAllLines(FILE, Values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// A registered prefab, else Resources/PATH.txt beside the program as a TextAsset, else a blank
		/// placeholder object for art that is not here.
		/// </summary>
		public static Object Load(string path) {
			if (!assets.TryGetValue(path, out Object asset)) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (File.Exists(file)) {
					asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				} else {
					// A path with no asset gives a new blank GameObject here, where Unity's
					// Resources.Load returns null.
					var placeholder = new GameObject(Path.GetFileName(path));
					Player.MakeAsset(placeholder);
					asset = placeholder;
				}
				assets[path] = asset;
			}
			return asset;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}
}
