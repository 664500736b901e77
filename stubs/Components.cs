// Stand-in for Unity's built-in components and assets: Camera, Rigidbody, Rigidbody2D, Renderer, SpriteRenderer,
// Material, BoxCollider, Sprite, Texture, Texture2D, Font, Animator, AudioSource, and AndroidJavaClass (a device
// stand-in: this build runs as LinuxPlayer).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		// the active camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.SceneObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.tag == "MainCamera" && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}
	}

	// Each fixed step: velocity grows by the force (times the step), is damped by drag, and moves the body
	// and its transform. The body's position is its transform's.
	public class Rigidbody : Component, IPhysicsBody
	{
		public Vector3 velocity;
		public float drag;
		Vector3 force;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 f) { force = force + f; }
		void IPhysicsBody.Step(float dt)
		{
			velocity = (velocity + force * dt) * (1f / (1f + drag * dt));
			force = Vector3.zero;
			position = position + velocity * dt;
		}
	}

	public class Rigidbody2D : Component, IPhysicsBody
	{
		public Vector2 velocity;
		public float drag;
		Vector2 force;
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
		public void AddForce(Vector2 f) { force = force + f; }
		void IPhysicsBody.Step(float dt)
		{
			velocity = (velocity + force * dt) * (1f / (1f + drag * dt));
			force = Vector2.zero;
			position = position + velocity * dt;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } }
		// no mesh is loaded: a mesh's bounds are empty
		public virtual Bounds bounds { get { return new Bounds(); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		// the sprite's size in units, scaled by the transform
		public override Bounds bounds
		{
			get
			{
				Vector2 size = sprite == null ? Vector2.zero : sprite.rect.size / sprite.pixelsPerUnit;
				Vector3 s = transform.localScale;
				return new Bounds(new Vector3(size.x * s.x, size.y * s.y, 0f));
			}
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
			}
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] encoded;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// an image as the bytes that it was loaded from; a PNG's size is read from its header
		internal Texture2D(byte[] data)
		{
			encoded = data;
			if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
		}
		public byte[] EncodeToPNG() { return encoded ?? new byte[0]; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		string state = string.Empty;
		public void Play(string stateName) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
	}

	// Plays when it is enabled (playOnAwake) and stops when disabled, as Unity's does.
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = isActiveAndEnabled; }
		public void Stop() { isPlaying = false; }
		void OnEnable() { if (playOnAwake) isPlaying = true; }
		void OnDisable() { isPlaying = false; }
	}

	public class AndroidJavaClass
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		// no device here: nothing is known of the Android classes' fields
		public T GetStatic<T>(string fieldName) { return default(T); }
	}
}
