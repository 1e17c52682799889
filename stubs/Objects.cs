// Stand-in for the Unity engine (namespace UnityEngine): objects, components and transforms.
// A destroyed object compares equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// The rotation argument is ignored here, and the original is cast to GameObject, so
		/// passing a Component throws. Unity also accepts a component and returns its copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree((GameObject)original, map);
			// References inside the copy point into the copy, as a prefab's do.
			foreach (Object o in map.Values.Where(v => v is Component).ToList())
			{
				Remap(o, map);
			}
			copy.transform.m_parent = null;
			copy.transform.position = position;
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = (GameObject)source.MemberwiseClone();
			map[source] = copy;
			copy.m_components = new List<Component>();
			foreach (Component c in source.m_components)
			{
				var cc = (Component)c.MemberwiseClone();
				cc.m_gameObject = copy;
				copy.m_components.Add(cc);
				map[c] = cc;
				if (cc is Renderer r)
				{
					r.material = new Material(r.material);
				}
			}
			copy.transform.m_children = new List<Transform>();
			Host.s_objects.Add(copy);
			foreach (Transform child in source.transform.m_children)
			{
				copy.transform.m_children.Add(CopyTree(child.gameObject, map).transform);
			}
			return copy;
		}

		static void Remap(Object target, Dictionary<Object, Object> map)
		{
			for (Type t = target.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(target);
					if (value is Object o && map.TryGetValue(o, out Object mapped))
					{
						f.SetValue(target, mapped);
					}
					else if (value is Object[] array)
					{
						var copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							if (copy[i] is Object e && map.TryGetValue(e, out Object m))
							{
								copy[i] = m;
							}
						}
						f.SetValue(target, copy);
					}
				}
			}
		}

		public static void Destroy(Object obj, float t = 0f) { Host.Schedule(null, null, null, obj, t, -1f); }

		public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		bool m_active = true;

		public string tag = "Untagged";

		// A new object joins the open scene; the host takes prefabs out of it.
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.s_objects.Add(this);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public bool activeInHierarchy { get { return m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { m_active = value; }

		public T GetComponent<T>() where T : Component { return m_components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		/// <summary>
		/// A method that no behaviour has is silently skipped here. Unity's default options log an
		/// error when nothing receives the message.
		/// </summary>
		public void SendMessage(string methodName, params object[] args)
		{
			foreach (MonoBehaviour b in m_components.OfType<MonoBehaviour>().ToList())
			{
				Host.Call(b, methodName, args);
			}
		}

		public static GameObject Find(string name) { return Host.Active().FirstOrDefault(g => g.name == name); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Host.Active().FirstOrDefault(g => g.tag == tag); }

		/// <summary>
		/// A tag that is not defined gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Active().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody2D rigidbody2D { get { return m_gameObject.rigidbody2D; } }
		public AudioSource audio { get { return m_gameObject.GetComponent<AudioSource>(); } }
		public string tag { get { return m_gameObject.tag; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	// Start, Update, FixedUpdate, OnCollisionEnter2D, OnDisable and OnApplicationQuit are found by
	// name, as the engine does.
	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public void Invoke(string methodName, float time) { Host.Schedule(this, methodName, null, null, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.Schedule(this, methodName, null, null, time, repeatRate); }

		// Runs at once up to the first yield, as the engine does.
		public void StartCoroutine(string methodName) { Host.Resume(this, (IEnumerator)Host.Call(this, methodName)); }
	}

	// Positions add up through parents; rotation and scale do not reach children here.
	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
				}
				position = world;
			}
		}

		/// <summary>
		/// This moves along world axes, while Unity's Translate defaults to the transform's own
		/// rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }
	}
}
