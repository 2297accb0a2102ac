// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): plain C# that keeps a scene of objects the way the scripts expect it.
// Not Unity: only the members the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject g = Engine.Clone((GameObject)original, null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		// As in Unity, the object goes at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.destroyQueue.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool prefab, destroyed;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components) if(c is T) return (T)c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach(Component c in components) if(c is T) list.Add((T)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return transform.GetComponentsInChildren<T>(); }

		/// <summary>Only active objects are found, as in Unity.</summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject g in Engine.All()) if(g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		public void SendMessage(string method, params object[] args)
		{
			foreach(MonoBehaviour b in GetComponents<MonoBehaviour>()) Engine.Call(b, method, args);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }

		/// <summary>This object and its active children, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach(GameObject g in Engine.Walk(gameObject)) if(g.activeInHierarchy || g == gameObject) list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}

		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Console.Error.WriteLine(message); }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Transform parent
		{
			get { return parentT; }
			set
			{
				if(parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
				parentT = value;
				if(value != null) value.children.Add(this); else if(!gameObject.prefab) Engine.roots.Add(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string childName)
		{
			foreach(Transform c in children) if(c.name == childName) return c;
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	/// <summary>Marks a method that the network may call (Unity 4's RPC attribute).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }
}
