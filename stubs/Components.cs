// Stand-in for Unity's built-in components and assets (renderer, camera, text, audio, animator,
// particles, colliders, navigation). Nothing is drawn or played: what a player would see and hear
// is one line on standard output, `text OBJECT: TEXT` and `sound OBJECT[: CLIP]`.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Material : Object {
		public Color color = new Color(1, 1, 1);
		public Shader shader;
	}

	public class Shader : Object {
		public static Shader Find (string name) {
			return new Shader { name = name };
		}
	}

	public class RenderTexture : Object {
	}

	public class AudioClip : Object {
		public float length;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] materials = { new Material() };

		public Material material {
			get { return materials[0]; }
			set { materials[0] = value; }
		}
	}

	public class Camera : Behaviour {
		public int cullingMask = -1;
		public RenderTexture targetTexture;
	}

	public class TextMesh : Component {
		string shown = "";

		public string text {
			get { return shown; }
			set {
				if (value != shown)
					Console.WriteLine("text " + name + ": " + value);
				shown = value;
			}
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play () {
			Console.WriteLine("sound " + name + (clip == null ? "" : ": " + clip.name));
		}

		public void Stop () {
		}
	}

	/// <summary>
	/// Keeps the parameters that scripts set; a trigger stays set once pulled.
	/// </summary>
	public class Animator : Behaviour {
		public Dictionary<string, object> values { get; } = new Dictionary<string, object>();

		public void SetFloat (string name, float value) { values[name] = value; }
		public void SetBool (string name, bool value) { values[name] = value; }
		public void SetTrigger (string name) { values[name] = true; }
	}

	public class ParticleSystem : Component {
		public void Emit (int count) {
		}
	}

	/// <summary>
	/// A sphere of the radius around its object's position.
	/// </summary>
	public class Collider : Component {
		public bool isTrigger;
		public float radius = 0.5f;
		internal HashSet<Collider> inside = new HashSet<Collider>();
	}

	public class CharacterController : Collider {
		public Vector3 velocity;

		public void Move (Vector3 motion) {
			transform.position += motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
		}
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision (Collider a, Collider b) {
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		/// <summary>
		/// Each trigger's scripts get OnTriggerStay(other) for every collider overlapping it this
		/// frame, and OnTriggerExit(other) once for each that has left.
		/// </summary>
		internal static void Step () {
			List<Collider> colliders = Engine.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
				foreach (Collider other in colliders)
					if (other != trigger && !ignored.Contains((trigger, other))) {
						if (Vector3.Distance(trigger.transform.position, other.transform.position) < trigger.radius + other.radius) {
							trigger.inside.Add(other);
							trigger.gameObject.SendMessage("OnTriggerStay", other);
						} else if (trigger.inside.Remove(other)) {
							trigger.gameObject.SendMessage("OnTriggerExit", other);
						}
					}
		}
	}

	/// <summary>
	/// Walks its object straight over the flat floor to the destination at its speed; there is no mesh.
	/// </summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public Vector3 velocity;
		Vector3 destination;

		public bool SetDestination (Vector3 target) {
			destination = target;
			return true;
		}

		void Update () {
			Vector3 way = new Vector3(destination.x, transform.position.y, destination.z) - transform.position;
			float step = speed * Time.deltaTime;
			velocity = way.magnitude > step ? way.normalized * speed : Vector3.zero;
			transform.position += way.magnitude > step ? velocity * Time.deltaTime : way;
		}
	}
}
