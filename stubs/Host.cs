// Host side of the Unity engine stand-in: what the engine's player does around the scripts. It
// keeps the open scene, runs frames (Start, FixedUpdate, physics, Update, invokes and coroutines,
// delayed destroys, level loads), and feeds taps, drags, keys and keyboard text in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Timed
		{
			public MonoBehaviour m_owner;
			public string m_method;
			public IEnumerator m_routine;
			public Object m_destroy;
			public float m_due;
			public float m_repeat;
		}

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static int s_frame;
		internal static string s_pendingLevel;
		static readonly List<Timed> s_timed = new List<Timed>();

		// Builds the named scene's objects; false when there is no such scene.
		public static Func<string, bool> SceneBuilder;

		internal static IEnumerable<GameObject> Active() { return s_objects.Where(g => g.activeInHierarchy).ToList(); }

		// Every active object, in scene order.
		public static IEnumerable<GameObject> Objects { get { return Active(); } }

		internal static object Call(MonoBehaviour target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
		}

		internal static void Schedule(MonoBehaviour owner, string method, IEnumerator routine, Object destroy, float delay, float repeat)
		{
			s_timed.Add(new Timed { m_owner = owner, m_method = method, m_routine = routine, m_destroy = destroy, m_due = Time.time + delay, m_repeat = repeat });
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				// Any other yield waits for the next frame.
				var wait = routine.Current as WaitForSeconds;
				Schedule(owner, null, routine, null, wait == null ? Time.deltaTime / 2f : wait.m_seconds, -1f);
			}
		}

		// Drops every object and timer, sets where saved settings live and sets the clock to 0.
		public static void Reset(string dataPath)
		{
			Clear();
			s_frame = 0;
			s_pendingLevel = null;
			Application.persistentDataPath = dataPath;
		}

		static void Clear()
		{
			foreach (GameObject g in s_objects.ToList())
			{
				DestroyNow(g);
			}
			s_objects.Clear();
			s_timed.Clear();
			TouchScreenKeyboard.s_open = null;
		}

		public static void LoadScene(string name)
		{
			Clear();
			if (SceneBuilder == null || !SceneBuilder(name))
			{
				Debug.Log("No scene named " + name);
				return;
			}
			Debug.Log("Scene loaded: " + name);
			StartNew();
		}

		// A prefab stays out of the scene until Instantiate copies it in.
		public static void MakePrefab(GameObject prefab)
		{
			s_objects.Remove(prefab);
			foreach (Transform child in prefab.transform.m_children)
			{
				MakePrefab(child.gameObject);
			}
		}

		static void DestroyNow(Object obj)
		{
			var go = obj as GameObject;
			if (go == null || !s_objects.Contains(go))
			{
				return;
			}
			foreach (Transform child in go.transform.m_children.ToList())
			{
				DestroyNow(child.gameObject);
			}
			foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>())
			{
				if (go.activeInHierarchy && b.m_started)
				{
					Call(b, "OnDisable");
				}
				b.m_destroyed = true;
			}
			go.m_destroyed = true;
			s_objects.Remove(go);
			if (go.transform.m_parent != null)
			{
				go.transform.m_parent.m_children.Remove(go.transform);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Active().SelectMany(g => g.m_components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		static void Send(string method, bool startedOnly)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.m_destroyed && b.gameObject.activeInHierarchy && (b.m_started || !startedOnly))
				{
					Call(b, method);
				}
			}
		}

		static void StartNew()
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.m_started))
			{
				b.m_started = true;
				Call(b, "Start");
			}
		}

		public static void Frame()
		{
			s_frame++;
			StartNew();
			Send("FixedUpdate", true);
			StepPhysics();
			Send("Update", true);
			foreach (Timed t in s_timed.Where(t => t.m_due <= Time.time + 0.001f).ToList())
			{
				s_timed.Remove(t);
				if (t.m_destroy != null)
				{
					DestroyNow(t.m_destroy);
				}
				else if (t.m_owner.m_destroyed)
				{
					continue;
				}
				else if (t.m_routine != null)
				{
					Resume(t.m_owner, t.m_routine);
				}
				else
				{
					Call(t.m_owner, t.m_method);
					if (t.m_repeat >= 0f)
					{
						Schedule(t.m_owner, t.m_method, null, null, t.m_repeat, t.m_repeat);
					}
				}
			}
			Input.s_mouseDown = Input.s_mouseUp = false;
			Input.s_key = null;
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadScene(level);
			}
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b, out Vector2 point)
		{
			Vector2 ca = (Vector2)a.transform.position + a.center;
			Vector2 cb = (Vector2)b.transform.position + b.center;
			float left = Math.Max(ca.x - a.size.x / 2f, cb.x - b.size.x / 2f);
			float right = Math.Min(ca.x + a.size.x / 2f, cb.x + b.size.x / 2f);
			float bottom = Math.Max(ca.y - a.size.y / 2f, cb.y - b.size.y / 2f);
			float top = Math.Min(ca.y + a.size.y / 2f, cb.y + b.size.y / 2f);
			point = new Vector2((left + right) / 2f, (bottom + top) / 2f);
			return left <= right && bottom <= top;
		}

		// Moves each dynamic body, then sends OnCollisionEnter2D to both sides of each new overlap
		// of its box with another box.
		static void StepPhysics()
		{
			List<BoxCollider2D> boxes = Active().SelectMany(g => g.m_components.OfType<BoxCollider2D>()).ToList();
			foreach (Rigidbody2D body in Active().Select(g => g.rigidbody2D).Where(r => r != null && !r.isKinematic).ToList())
			{
				body.velocity += (body.m_force + Physics2D.gravity) * Time.deltaTime;
				body.m_force = Vector2.zero;
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				BoxCollider2D own = body.GetComponent<BoxCollider2D>();
				if (own == null)
				{
					continue;
				}
				BoxCollider2D[] before = body.m_touching;
				body.m_touching = boxes.Where(b => b.gameObject != body.gameObject && Overlap(own, b, out _)).ToArray();
				foreach (BoxCollider2D other in body.m_touching.Except(before))
				{
					Overlap(own, other, out Vector2 point);
					var contacts = new[] { new ContactPoint2D { point = point } };
					body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject, contacts = contacts });
					other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = body.gameObject, contacts = contacts });
				}
			}
		}

		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
			{
				Frame();
			}
		}

		// The newest active object of that name, one on screen before any off it; null when none is.
		public static GameObject Named(string name)
		{
			return Active().Where(g => g.name == name).OrderBy(g => OnScreen(g) ? 1 : 0).LastOrDefault();
		}

		static bool OnScreen(GameObject g)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
			return p.x >= 0f && p.x <= Camera.main.pixelWidth && p.y >= 0f && p.y <= Camera.main.pixelHeight;
		}

		static void Mouse(Vector3 world, bool down, bool up)
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(world);
			Input.s_mouseDown = down;
			Input.s_mouseUp = up;
			Frame();
		}

		// Mouse down on the object's screen point in one frame, up in the next.
		public static void Tap(GameObject target)
		{
			Mouse(target.transform.position, true, false);
			Mouse(target.transform.position, false, true);
		}

		// Mouse down on the object, moved dx world units over ten frames, then released.
		public static void Drag(GameObject target, float dx)
		{
			Vector3 start = target.transform.position;
			Mouse(start, true, false);
			for (int i = 1; i <= 10; i++)
			{
				Mouse(start + new Vector3(dx * i / 10f, 0f, 0f), false, false);
			}
			Mouse(start + new Vector3(dx, 0f, 0f), false, true);
		}

		public static void Key(KeyCode key)
		{
			Input.s_key = key;
			Frame();
		}

		// Types into the open on-screen keyboard and reports it done; false when none is open.
		public static bool Type(string text)
		{
			if (TouchScreenKeyboard.s_open == null)
			{
				return false;
			}
			TouchScreenKeyboard.s_open.text = text;
			TouchScreenKeyboard.s_open.done = true;
			TouchScreenKeyboard.s_open = null;
			Frame();
			return true;
		}

		public static void Quit()
		{
			Send("OnApplicationQuit", false);
		}
	}
}
