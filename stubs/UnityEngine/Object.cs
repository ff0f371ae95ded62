// Stand-in for Unity 4's object model (UnityEngine): Object, GameObject, components, MonoBehaviour and Transform.
// Not the engine: no scenes or serialization; the host builds levels in code (see Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model in memory: a new GameObject joins Engine.scene and gets a
	/// Transform first, components go into its own list, and each MonoBehaviour attached to an
	/// in-scene object is added to Engine.behaviours and sent Awake at once.
	/// </summary>
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// a destroyed object compares equal to null, as in Unity
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Only a GameObject can be cloned here, and only its own components, not its children;
		/// Unity also accepts a component and copies the whole hierarchy below the object.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			copy.transform.localScale = source.transform.lossyScale;
			foreach(Component c in source.components)
				if(!(c is Transform))
					copy.Attach(c.CloneFor(copy));
			return copy;
		}

		/// <summary>
		/// Destruction happens at once here, whereas Unity delays it to the end of the frame;
		/// MonoBehaviours are sent OnDisable but never OnDestroy.
		/// </summary>
		public static void Destroy(Object o)
		{
			if(o == null)
				return;
			GameObject go = o as GameObject;
			if(go == null) {
				Component c = (Component)o;
				c.Teardown();
				c.gameObject.components.Remove(c);
				return;
			}
			foreach(Transform child in go.transform.children.ToArray())
				Destroy(child.gameObject);
			go.transform.parent = null;
			foreach(Component c in go.components)
				c.Teardown();
			go.destroyed = true;
			Engine.scene.Remove(go);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			while(t.parent != null)
				t = t.parent;
			t.gameObject.keep = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		internal readonly bool inScene;
		public readonly Transform transform;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			if(inScene)
				Engine.scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(GetComponent(r.type) == null)
					AddComponent(r.type);
			return Attach((Component)Activator.CreateInstance(type));
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			c.destroyed = destroyed;
			components.Add(c);
			// Only Awake is sent here; Unity also sends OnEnable right after Awake to an enabled
			// behaviour.
			MonoBehaviour m = c as MonoBehaviour;
			if(m != null && inScene) {
				Engine.behaviours.Add(m);
				m.Send("Awake");
			}
			return c;
		}

		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component CloneFor(GameObject owner) { return (Component)MemberwiseClone(); }

		internal virtual void Teardown() { destroyed = true; }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: changing it sends neither OnEnable nor OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal object Send(string message, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(this, args);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			c.Step();
			return c;
		}

		internal override Component CloneFor(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CloneFor(owner);
			copy.started = false;
			return copy;
		}

		internal override void Teardown()
		{
			if(!destroyed)
				Send("OnDisable");
			base.Teardown();
		}
	}

	public class Transform : Component
	{
		Vector3 position0, scale0 = Vector3.one;
		Quaternion rotation0 = Quaternion.identity;
		Transform parent0;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return position0; } set { position0 = value; } }
		public Quaternion localRotation { get { return rotation0; } set { rotation0 = value; } }
		public Vector3 localScale { get { return scale0; } set { scale0 = value; } }
		internal Vector3 lossyScale { get { return parent0 == null ? scale0 : Vector3.Scale(parent0.lossyScale, scale0); } }

		// setting the parent keeps the world position, turn and scale
		public Transform parent {
			get { return parent0; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if(parent0 != null)
					parent0.children.Remove(this);
				parent0 = value;
				if(value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
				scale0 = value == null ? s : new Vector3(s.x / value.lossyScale.x, s.y / value.lossyScale.y, s.z / value.lossyScale.z);
			}
		}

		public Vector3 position {
			get { return parent0 == null ? position0 : parent0.TransformPoint(position0); }
			set { position0 = parent0 == null ? value : parent0.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent0 == null ? rotation0 : parent0.rotation * rotation0; }
			set { rotation0 = parent0 == null ? value : Quaternion.Inverse(parent0.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 p = position0 + rotation0 * Vector3.Scale(scale0, v);
			return parent0 == null ? p : parent0.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if(parent0 != null)
				p = parent0.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(rotation0) * (p - position0);
			return new Vector3(v.x / scale0.x, v.y / scale0.y, v.z / scale0.z);
		}

		public void Translate(Vector3 v, Space relativeTo)
		{
			position += relativeTo == Space.World ? v : rotation * v;
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if(relativeTo == Space.Self)
				rotation0 = rotation0 * Quaternion.AngleAxis(angle, axis);
			else
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		// the unit cube of this transform, as axis-aligned world bounds
		internal Bounds box {
			get {
				Bounds b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
				for(int i = 0; i < 8; i++) {
					Vector3 c = TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
					b.min = new Vector3(Math.Min(b.min.x, c.x), Math.Min(b.min.y, c.y), Math.Min(b.min.z, c.z));
					b.max = new Vector3(Math.Max(b.max.x, c.x), Math.Max(b.max.y, c.y), Math.Max(b.max.z, c.z));
				}
				return b;
			}
		}
	}
}
