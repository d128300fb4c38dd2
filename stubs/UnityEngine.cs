// Stand-in for the Unity 4 engine (UnityEngine): objects, components, transforms and the messages
// that the engine sends them, headless. Engine.cs runs the frames for a host program (example/).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int next_id;
		internal readonly int id = ++next_id;
		internal bool destroyed;
		string object_name;

		public virtual string name { get { return object_name; } set { object_name = value; } }

		/// <summary>
		/// Copies a GameObject with its children and components; the copy is awake at once.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).clone (null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.awake (copy);
			return copy;
		}

		/// <summary>
		/// Destroys the object at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (obj != null) {
				Engine.pending_destroy.Add ((GameObject)obj);
			}
		}

		public static void DestroyImmediate (Object obj)
		{
			if (obj != null) {
				Engine.destroy ((GameObject)obj);
			}
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).keep = true;
		}

		/// <summary>
		/// A destroyed object compares equal to null, as in the engine.
		/// </summary>
		public static bool operator == (Object a, Object b)
		{
			bool a_null = ReferenceEquals (a, null) || a.destroyed;
			bool b_null = ReferenceEquals (b, null) || b.destroyed;
			return a_null || b_null ? a_null && b_null : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode ()
		{
			return id;
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().FullName + ")";
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool keep;
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (ReferenceEquals (transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Deactivating sends OnDisable to the scripts below; a first activation sends Awake.
		/// </summary>
		public void SetActive (bool value)
		{
			if (value == active) {
				return;
			}
			if (!value) {
				Engine.disable (this);
			}
			active = value;
			Engine.awake (this);
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.owner = this;
			components.Add (component);
			return component;
		}

		/// <summary>
		/// The first active object of that name.
		/// </summary>
		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// Calls the method of that name on each script of this object, private ones included.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ()) {
				received |= Engine.send (script, methodName, value);
			}
			if (!received) {
				Engine.log_error ("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		internal GameObject clone (Transform parent)
		{
			GameObject copy = new GameObject (ReferenceEquals (parent, null) ? name + "(Clone)" : name);
			copy.tag = tag;
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			foreach (Component component in components.Where (c => !(c is Transform))) {
				Component part = component.copy ();
				part.owner = copy;
				copy.components.Add (part);
			}
			foreach (Transform child in transform.children.ToList ()) {
				child.gameObject.clone (copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public T GetComponent<T> () where T : Component
		{
			return owner.GetComponent<T> ();
		}

		internal virtual Component copy ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	/// <summary>
	/// Position, scale and rotation; a child's world position is its parent's position plus the
	/// parent's world scale times its local position. Rotation is kept but not applied.
	/// </summary>
	public sealed class Transform : Component
	{
		Transform parent_transform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;

		public Transform parent {
			get { return parent_transform; }
			set {
				if (!ReferenceEquals (parent_transform, null)) {
					parent_transform.children.Remove (this);
				}
				parent_transform = value;
				if (!ReferenceEquals (value, null)) {
					value.children.Add (this);
				}
			}
		}

		public Vector3 lossyScale {
			get { return ReferenceEquals (parent, null) ? localScale : Vector3.Scale (parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return ReferenceEquals (parent, null) ? localPosition : parent.position + Vector3.Scale (parent.lossyScale, localPosition); }
			set {
				if (ReferenceEquals (parent, null)) {
					localPosition = value;
				} else {
					Vector3 scale = parent.lossyScale;
					Vector3 offset = value - parent.position;
					localPosition = new Vector3 (offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
				}
			}
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		public void Translate (Vector3 translation)
		{
			position += translation;
		}

		public void Rotate (Vector3 eulers)
		{
			eulerAngles += eulers;
		}

		/// <summary>
		/// The direct child of that name, active or not.
		/// </summary>
		public Transform FindChild (string name)
		{
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}
	}

	public class Behaviour : Component
	{
		bool is_enabled = true;

		/// <summary>
		/// Disabling an active script sends it OnDisable.
		/// </summary>
		public bool enabled {
			get { return is_enabled; }
			set {
				if (is_enabled && !value && gameObject.activeInHierarchy && this is MonoBehaviour) {
					Engine.send ((MonoBehaviour)this, "OnDisable", null);
				}
				is_enabled = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;

		/// <summary>
		/// Runs the coroutine of that name at once to its first yield.
		/// </summary>
		public void StartCoroutine (string methodName)
		{
			Engine.start_routine (this, methodName);
		}

		/// <summary>
		/// Stops every running coroutine of that name on this script; a running one ends at its
		/// next yield.
		/// </summary>
		public void StopCoroutine (string methodName)
		{
			foreach (Engine.Routine routine in Engine.routines.Where (r => r.owner == this && r.name == methodName)) {
				routine.stopped = true;
			}
		}

		internal override Component copy ()
		{
			MonoBehaviour script = (MonoBehaviour)base.copy ();
			script.awake = false;
			script.started = false;
			return script;
		}
	}

	/// <summary>
	/// A trigger box centred on its transform, as big as its world scale.
	/// </summary>
	public class Collider : Component
	{
	}

	public class MeshRenderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public void Play ()
		{
			System.Console.WriteLine ("sound: play " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : ""));
		}

		public void Stop ()
		{
			System.Console.WriteLine ("sound: stop");
		}

		public void PlayOneShot (AudioClip one_shot)
		{
			System.Console.WriteLine ("sound: " + (one_shot == null ? "nothing" : one_shot.name));
		}
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip> ();

		public void AddClip (AnimationClip clip, string newName)
		{
			clips [newName] = clip;
		}

		public void Play (string animation)
		{
			AnimationClip clip;
			clips.TryGetValue (animation, out clip);
			System.Console.WriteLine ("animation: " + name + " plays " + (clip == null ? animation + " (no clip)" : clip.name));
		}
	}

	public class AudioClip : Object
	{
		public AudioClip (string name)
		{
			this.name = name;
		}
	}

	public class AnimationClip : Object
	{
		public AnimationClip (string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		public Material (string name)
		{
			this.name = name;
		}
	}

	public class Sprite : Object
	{
		public Sprite (string name)
		{
			this.name = name;
		}
	}
}
