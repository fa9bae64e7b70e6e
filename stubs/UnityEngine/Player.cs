// Host-only part of the Unity stand-in, what the Unity player itself does: it loads and clears the
// scene, registers the prefabs the editor would have saved, steps one frame, and holds this frame's
// tap, click and key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Player {
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;

		/// <summary>The UI object under this frame's click, or null.</summary>
		public static GameObject pointerObject { get; private set; }

		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

		/// <summary>
		/// Clears the scene, then builds the new one; its fields are filled before any Awake, and the
		/// objects wake in the order they were made.
		/// </summary>
		public static void Load(Action build) {
			foreach (GameObject root in roots.ToArray()) {
				Object.Destroy(root);
			}
			Time.time = 0f;
			loading = true;
			try {
				build();
			} finally {
				loading = false;
			}
			foreach (GameObject root in roots.ToArray()) {
				Awaken(root);
			}
		}

		/// <summary>A prefab: an asset outside the scene, which Resources.Load finds under this path.</summary>
		public static void RegisterPrefab(string path, GameObject prefab) {
			MakeAsset(prefab);
			Resources.assets[path] = prefab;
		}

		internal static void MakeAsset(GameObject go) {
			roots.Remove(go);
			go.isAsset = true;
		}

		public static void Tap(Vector3 screenPos) {
			Input.mouseDown = true;
			Input.mousePosition = screenPos;
		}

		public static void Click(GameObject uiObject) {
			Tap(uiObject.transform.position);
			pointerObject = uiObject;
		}

		public static void Key(KeyCode key) {
			Input.key = key;
		}

		/// <summary>
		/// One frame of Time.deltaTime: Start where due, FixedUpdate (with the physics step), Update,
		/// coroutines, LateUpdate. A frame drawn faster than the fixed rate has no fixed step.
		/// </summary>
		public static void Step(bool fixedStep = true) {
			var all = new List<Component>();
			foreach (GameObject root in roots.ToArray()) {
				all.AddRange(root.GetComponentsInChildren<Component>(false));
			}
			foreach (Component c in all) {
				if (Runs(c) && !c.started) {
					c.started = true;
					Call(c, "Start");
				}
			}
			foreach (string phase in new[] { "FixedUpdate", "Update", null, "LateUpdate" }) {
				if (phase == "FixedUpdate" && !fixedStep) {
					continue;
				}
				foreach (Component c in all) {
					if (!Runs(c)) {
						continue;
					}
					if (phase != null) {
						Call(c, phase);
					} else if (c is MonoBehaviour m) {
						foreach (KeyValuePair<string, IEnumerator> r in m.routines.ToArray()) {
							if (!r.Value.MoveNext()) {
								m.routines.Remove(r);
							}
						}
					}
				}
			}
			Time.time += Time.deltaTime;
			Input.mouseDown = false;
			Input.key = null;
			pointerObject = null;
		}

		static bool Runs(Component c) {
			return c.awoken && !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		internal static void Awaken(GameObject go) {
			if (loading) {
				return;
			}
			foreach (Component c in go.GetComponentsInChildren<Component>(false)) {
				if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) {
					c.awoken = true;
					Call(c, "Awake");
				}
			}
		}

		internal static void Call(Component c, string method) {
			MethodInfo m = Find(c.GetType(), method);
			if (m != null) {
				((Action)m.CreateDelegate(typeof(Action), c))();
			}
		}

		internal static MethodInfo Find(Type type, string method) {
			string key = type.FullName + "." + method;
			if (!methods.TryGetValue(key, out MethodInfo found)) {
				for (Type t = type; found == null && t != typeof(Component); t = t.BaseType) {
					found = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				}
				methods[key] = found;
			}
			return found;
		}
	}
}
