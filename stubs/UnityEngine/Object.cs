// Plain stand-in of the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform): only the members the game's scripts call.
// The frame loop, scenes and messages live in Standin/Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Standin;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Destroyed at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj) { Host.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { Host.KeepOnLoad(target); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Instantiate(original); }
		public static Object Instantiate(Object original) { return Host.Instantiate(original); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefab, keepOnLoad;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform();
			Attach(transform);
			Host.Register(this);
		}

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			Host.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Host.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		/// <summary>Only objects active in the hierarchy are found, as in Unity.</summary>
		public static GameObject Find(string name) { return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that matches no object gives null in this stub, even one never defined, unlike
		/// Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Host.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour b) Host.EnabledChanged(b);
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, awoken, live;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			return Host.StartCoroutine(this, (IEnumerator)Host.FindMethod(GetType(), methodName, 0).Invoke(this, null));
		}
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
		public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;

		public Transform parent { get { return parentValue; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// The local position is kept as it is here, unlike Unity's SetParent, which by default
		/// changes it so the world position stays the same.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			bool before = gameObject.activeInHierarchy;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
			Host.ActiveChanged(gameObject, before);
		}

		public void Rotate(Vector3 eulers)
		{
			// The angles are added one axis at a time and the remainder keeps its sign, so -30
			// stays -30. Unity composes the rotation as a quaternion and reports localEulerAngles
			// between 0 and 360, which would give 330.
			localEulerAngles = new Vector3((localEulerAngles.x + eulers.x) % 360f, (localEulerAngles.y + eulers.y) % 360f, (localEulerAngles.z + eulers.z) % 360f);
		}
	}

	/// <summary>Every object carries one, as every object of a UI game does in Unity.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}
}
