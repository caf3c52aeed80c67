// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and Transform:
// scene objects kept in Engine's scene list, found by name or type, copied by Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = string.Empty;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			GameObject copy = source.Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (component == null)
				return copy;
			return copy.components[source.components.IndexOf(component)];
		}

		/// <summary>
		/// Takes effect at once in this stub: the object, its components and its children compare
		/// equal to null and leave the scene list immediately. Unity instead delays the actual
		/// destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
				obj.OnDestroy();
		}

		internal virtual void OnDestroy()
		{
			destroyed = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Components().FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.Components().OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o != null);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake is not called here, because this stub's frame loop sends it later; Unity calls
			// Awake inside AddComponent.
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault(c => c != null);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = components.OfType<T>().Where(c => c != null).ToList();
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : string.Empty));
			copy.layer = layer;
			copy.components.Clear();
			foreach (Component component in components)
			{
				Component c = component.Copy();
				c.gameObject = copy;
				copy.components.Add(c);
			}
			copy.transform.children.Clear();
			copy.transform.parent = parent;
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal override void OnDestroy()
		{
			base.OnDestroy();
			foreach (Component component in components)
				component.OnDestroy();
			foreach (Transform child in transform.children)
				child.gameObject.OnDestroy();
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Renderer renderer
		{
			get { return gameObject.renderer; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Step();
			if (!coroutine.done)
				Engine.coroutines.Add(coroutine);
			return coroutine;
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field in this stub, so moving a parent leaves its children where they are; in
		/// Unity, a child's position follows its parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		internal override Component Copy()
		{
			Transform copy = new Transform();
			copy.position = position;
			copy.localScale = localScale;
			copy.rotation = rotation;
			return copy;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
