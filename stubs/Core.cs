// Stand-in for the Unity engine's core (UnityEngine.dll): objects, components, the loaded scene,
// the messages that scripts receive and the frame loop. Unity can't run here; the host example
// drives this in its place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		internal Object Clone () {
			return (Object)MemberwiseClone();
		}

		/// <summary>
		/// Copies a GameObject's whole hierarchy into the scene. Each component is made new, so its
		/// field initialisers run, then gets the original's public fields; references into the
		/// copied hierarchy point at the copies, and each renderer gets its own materials.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject copy = Copy((GameObject)original, null, copies);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<object, object> pair in copies.ToArray()) {
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = field.GetValue(pair.Key);
					if (value is Material[] materials)
						value = materials.Select(m => (Material)m.Clone()).ToArray();
					else if (value != null && copies.TryGetValue(value, out object copied))
						value = copied;
					field.SetValue(pair.Value, value);
				}
			}
			Engine.Wake();
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent, Dictionary<object, object> copies) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component component in original.components.Where(c => !(c is Transform))) {
				Component made = (Component)Activator.CreateInstance(component.GetType());
				copy.Attach(made);
				copies[component] = made;
			}
			foreach (Transform child in original.transform)
				Copy(child.gameObject, copy.transform, copies);
			return copy;
		}

		/// <summary>
		/// Removes the object (a GameObject with its children, or a component) at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			Engine.doomed.Add(obj);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive (bool value) {
			activeSelf = value;
		}

		internal void Attach (Component component) {
			component.gameObject = this;
			components.Add(component);
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			Attach(component);
			if (!Engine.loading && Engine.scene.Contains(this))
				Engine.Wake();
			return component;
		}

		/// <summary>
		/// Calls the method of that name on this object's scripts; nothing happens where none has it.
		/// </summary>
		public void SendMessage (string method) {
			foreach (Behaviour script in components.OfType<Behaviour>().ToArray())
				Engine.Send(script, method);
		}

		public void SendMessage (string method, object value) {
			foreach (Behaviour script in components.OfType<Behaviour>().ToArray())
				Engine.Send(script, method, value);
		}

		public static GameObject Find (string name) {
			return Engine.scene.Find(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour {
	}

	/// <summary>
	/// A child's position follows its parent's as an offset; rotation and scale are its own.
	/// </summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles {
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform Find (string name) {
			return children.Find(c => c.name == name);
		}

		public void LookAt (Transform target) {
			rotation = Quaternion.LookRotation(target.position - position);
		}

		public IEnumerator GetEnumerator () {
			return children.ToList().GetEnumerator();
		}
	}

	/// <summary>
	/// The loaded scene and the frame loop, which Unity runs itself and the host runs here.
	/// </summary>
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static bool loading;
		internal static string level;
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		public static void Reset () {
			scene.Clear();
			doomed.Clear();
			level = null;
			Time.time = 0;
			Time.timeScale = 1;
			Input.down.Clear();
			Input.axes.Clear();
		}

		/// <summary>
		/// Replaces the scene's objects with those that the level registered under its name builds.
		/// </summary>
		public static void Load () {
			string name = level;
			level = null;
			scene.Clear();
			Console.WriteLine("scene " + name);
			loading = true;
			Application.levels[name]();
			loading = false;
			Wake();
		}

		internal static void Wake () {
			foreach (GameObject o in scene.ToArray())
				foreach (Behaviour script in o.components.OfType<Behaviour>().ToArray())
					if (!script.awoken) {
						script.awoken = true;
						Send(script, "Awake");
					}
		}

		/// <summary>
		/// One frame: Start for new scripts, the triggers, Update, then the objects destroyed and the
		/// level loaded during it.
		/// </summary>
		public static void Frame (float step) {
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour script in Live())
				if (!script.started) {
					script.started = true;
					Send(script, "Start");
				}
			Physics.Step();
			foreach (Behaviour script in Live())
				if (script.started && script.enabled && script.gameObject.activeInHierarchy)
					Send(script, "Update");
			Input.down.Clear();
			foreach (Object o in doomed) {
				if (o is GameObject gone) {
					Remove(gone);
					gone.transform.parent = null;
				} else if (o is Component component) {
					component.gameObject.components.Remove(component);
				}
			}
			doomed.Clear();
			if (level != null)
				Load();
		}

		static List<Behaviour> Live () {
			return scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
		}

		static void Remove (GameObject o) {
			scene.Remove(o);
			foreach (Transform child in o.transform)
				Remove(child.gameObject);
		}

		/// <summary>
		/// Calls a script's method by name, public or not. With a value, a method taking one parameter
		/// comes first; otherwise only one without parameters is called.
		/// </summary>
		internal static void Send (Component script, string name, params object[] value) {
			if (!methods.TryGetValue((script.GetType(), name), out MethodInfo[] found))
				methods[(script.GetType(), name)] = found = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).ToArray();
			MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length <= value.Length);
			if (method != null)
				method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : value, null);
		}
	}
}
