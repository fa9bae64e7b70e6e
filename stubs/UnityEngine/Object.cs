// Stand-in for Unity's objects, components and scene hierarchy; Player runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		/// <summary>
		/// Unity's == treats a destroyed object as null; this stub has no such operator, so a
		/// destroyed object still compares unequal to null and only this flag marks it.
		/// </summary>
		internal bool destroyed;

		/// <summary>
		/// A live copy of a GameObject in the scene: its children and components too, with references
		/// inside the copied tree pointed at the copies, as Unity does.
		/// </summary>
		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here, and a component passed in fails this cast;
			// Unity accepts a component and returns the matching one on the copy.
			GameObject copy = ((GameObject)original).CloneTree(map);
			foreach (Object o in map.Values) {
				if (o is Component c && !(c is Transform)) {
					Remap(c, map);
				}
			}
			Player.roots.Add(copy);
			Player.Awaken(copy);
			return copy;
		}

		/// <summary>
		/// Destruction happens at once here, including OnDestroy, before the call returns; Unity
		/// defers it until after the current frame's update.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				go.transform.SetParentQuiet(null);
				Player.roots.Remove(go);
				foreach (Component c in go.GetComponentsInChildren<Component>(true)) {
					Destroy(c);
				}
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
					t.gameObject.destroyed = true;
				}
			} else if (obj is Component c && !c.destroyed) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c.awoken) {
					Player.Call(c, "OnDestroy");
				}
			}
		}

		static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object copy)) {
						f.SetValue(c, copy);
					} else if (v is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0])) {
						var copies = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object item in list) {
							copies.Add(item is Object io && map.TryGetValue(io, out Object m) ? m : item);
						}
						f.SetValue(c, copies);
					}
				}
			}
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Player.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unity also calls OnEnable and OnDisable when the active state changes; this stub only
		/// wakes newly active components with Awake.
		/// </summary>
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) {
				Player.Awaken(this);
			}
		}

		/// <summary>The first active object in the scene with this name.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject root in Player.roots) {
				foreach (Transform t in root.GetComponentsInChildren<Transform>(false)) {
					if (t.name == name) {
						return t.gameObject;
					}
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { go = this };
			components.Add(c);
			if (activeInHierarchy) {
				Player.Awaken(this);
			}
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var found = new List<T>();
			if (includeInactive || activeInHierarchy) {
				foreach (Component c in components) {
					if (c is T t) {
						found.Add(t);
					}
				}
				foreach (Transform child in transform.children) {
					found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
				}
			}
			return found.ToArray();
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map) {
			var copy = new GameObject(name) { active = active };
			Player.roots.Remove(copy);
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components) {
				if (!(c is Transform)) {
					Component cc = c.Copy();
					cc.go = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.CloneTree(map).transform.SetParentQuiet(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public Transform transform { get { return go.transform; } }

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		internal virtual Component Copy() {
			var c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal List<KeyValuePair<string, IEnumerator>> routines = new List<KeyValuePair<string, IEnumerator>>();

		/// <summary>Runs the named method up to its first yield, then once a frame after Update.</summary>
		public void StartCoroutine(string methodName) {
			// Whatever the routine yields, such as WaitForSeconds, is never read: Player.Step
			// resumes it every frame, whereas Unity waits as the yielded value asks.
			var routine = (IEnumerator)Player.Find(GetType(), methodName).Invoke(this, null);
			var entry = new KeyValuePair<string, IEnumerator>(methodName, routine);
			routines.Add(entry);
			if (!routine.MoveNext()) {
				routines.Remove(entry);
			}
		}

		public void StopCoroutine(string methodName) {
			routines.RemoveAll(r => r.Key == methodName);
		}

		internal override Component Copy() {
			var c = (MonoBehaviour)base.Copy();
			c.routines = new List<KeyValuePair<string, IEnumerator>>();
			return c;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTra;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
		public Transform parent {
			get { return parentTra; }
			set {
				bool was = gameObject.activeInHierarchy;
				Vector3 pos = position;
				Quaternion rot = rotation;
				SetParentQuiet(value);
				position = pos;
				rotation = rot;
				if (!was && gameObject.activeInHierarchy) {
					Player.Awaken(gameObject);
				}
			}
		}

		internal void SetParentQuiet(Transform value) {
			if (parentTra != null) {
				parentTra.children.Remove(this);
			} else {
				Player.roots.Remove(gameObject);
			}
			parentTra = value;
			if (value != null) {
				value.children.Add(this);
			} else if (!gameObject.isAsset && !gameObject.destroyed) {
				Player.roots.Add(gameObject);
			}
		}

		public Vector3 position {
			get { return parentTra == null ? localPosition : parentTra.TransformPoint(localPosition); }
			set { localPosition = parentTra == null ? value : parentTra.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTra == null ? localRotation : parentTra.rotation * localRotation; }
			set { localRotation = parentTra == null ? value : Quaternion.Inverse(parentTra.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>A child by name, or by a path of names such as "Border/Collider_L".</summary>
		public Transform Find(string path) {
			Transform found = this;
			foreach (string part in path.Split('/')) {
				found = found.children.Find(c => c.name == part);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		public void Translate(Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTra == null ? p : parentTra.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = Quaternion.Inverse(localRotation) * ((parentTra == null ? point : parentTra.InverseTransformPoint(point)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}
	}
}
