// Stand-in for the game engine's object model (the engine itself can't be had here): objects,
// components and the transform hierarchy, as the scripts in src/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool Gone { get { return destroyed; } }

		static bool Alive(Object o) { return (object)o != null && !o.Gone; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be cloned here, because of the cast; the engine can also clone
			// a lone component together with its object.
			return (T)(Object)Clone((GameObject)(Object)original, original.name + "(Clone)");
		}

		static GameObject Clone(GameObject original, string name)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = original.activeSelf;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				// Only public fields are copied, and a reference to the original or its children
				// keeps pointing there; the engine also copies serialized private fields and
				// points such references into the copy.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = f.GetValue(c);
					if (value is IList && f.FieldType.IsGenericType)
						value = Activator.CreateInstance(f.FieldType, value);
					f.SetValue(cc, value);
				}
				copy.components.Add(cc);
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, child.name).transform.SetParent(copy.transform, false);
			return copy;
		}

		// The object goes at the end of the frame.
		public static void Destroy(Object obj)
		{
			if ((object)obj != null && !Engine.doomed.Contains(obj))
				Engine.doomed.Add(obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool prefab;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool active { get { return activeSelf; } set { activeSelf = value; } }

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// No Awake or OnEnable runs here when a component is added; the engine calls them at
			// once on an active object.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			// A method that no component has is silently ignored in this stub, while the engine
			// logs an error by default.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					Engine.Call(c, methodName);
		}

		// An active object of the current scene with that name, else null.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects)
				if (g.name == name && g.activeInHierarchy)
					return g;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool Gone { get { return destroyed || gameObject.destroyed; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the body up to its first yield now; the rest runs in later frames.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Coroutine c = new Engine.Coroutine { owner = this, routine = routine };
			if (Engine.Step(c))
				Engine.coroutines.Add(c);
		}
	}

	// No rotation: world position = parent's world position + parent's world scale * localPosition.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Scale(parentTransform.lossyScale, localPosition); }
			set {
				if (parentTransform == null) {
					localPosition = value;
				} else {
					Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
					localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
				}
			}
		}

		// Setting the parent keeps the world position.
		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		internal void SetParent(Transform value, bool keepWorldPosition)
		{
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
			if (keepWorldPosition)
				position = world;
		}

		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
	}
}
