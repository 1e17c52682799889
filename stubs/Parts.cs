// Stand-in for the Unity engine (namespace UnityEngine): camera, raycasts, 2D bodies, and the parts
// of rendering and sound that only keep state (no renderer, no sound device).
using System;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		// Only the main texture exists here.
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }

		public void SetTextureScale(string propertyName, Vector2 scale) { mainTextureScale = scale; }
	}

	// One material a renderer: material and sharedMaterial are the same here.
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		public Material sharedMaterial { get { return material; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
	}

	// No sound device: playing a clip logs "Sound: NAME".
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("Sound: " + clip.name); }

		public void PlayOneShot(AudioClip clip) { PlayClipAtPoint(clip, transform.position); }

		public void Play()
		{
			isPlaying = true;
			PlayClipAtPoint(clip, transform.position);
		}

		public void Stop() { isPlaying = false; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
		public float distance;
	}

	// An orthographic camera looking along +z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelWidth = 480;
		public int pixelHeight = 800;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float halfWidth { get { return orthographicSize * pixelWidth / pixelHeight; } }

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x / pixelWidth - 0.5f) * 2f * halfWidth, eye.y + (position.y / pixelHeight - 0.5f) * 2f * orthographicSize, eye.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(((position.x - eye.x) / (2f * halfWidth) + 0.5f) * pixelWidth, ((position.y - eye.y) / (2f * orthographicSize) + 0.5f) * pixelHeight, position.z - eye.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), direction = new Vector3(0f, 0f, 1f) };
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		// The camera's rays run along +z, so a box is hit where the ray's x and y fall inside it;
		// the box nearest to the ray's origin wins.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider box in Host.Active().SelectMany(g => g.m_components.OfType<BoxCollider>()))
			{
				Vector3 c = box.transform.position + box.center;
				float front = c.z - box.size.z / 2f - ray.origin.z;
				if (Math.Abs(ray.origin.x - c.x) <= box.size.x / 2f && Math.Abs(ray.origin.y - c.y) <= box.size.y / 2f && front >= 0f && front <= distance && front < hit.distance)
				{
					hit = new RaycastHit { transform = box.transform, point = new Vector3(ray.origin.x, ray.origin.y, ray.origin.z + front), distance = front };
				}
			}
			return hit.transform != null;
		}
	}

	public class BoxCollider2D : Component
	{
		public Vector2 center;
		public Vector2 size = new Vector2(1f, 1f);
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
	}

	// Unit mass. Forces added during a frame act in the next physics step.
	public class Rigidbody2D : Component
	{
		internal Vector2 m_force;
		internal BoxCollider2D[] m_touching = new BoxCollider2D[0];

		public Vector2 velocity;
		public bool isKinematic;
		public bool fixedAngle;

		public void AddForce(Vector2 force) { m_force += force; }
	}
}
