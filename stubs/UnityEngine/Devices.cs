// Stand-in for the engine's rendering, audio and 2D physics: plain holders that log or integrate,
// with no renderer, sound device or collision detection behind them.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public static Camera main
		{
			get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
		}

		/// <summary>Orthographic projection of the camera's view onto its rect of the screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width * rect.x + w / 2f + d.x / (2f * orthographicSize) * h,
				Screen.height * rect.y + h / 2f + d.y / (2f * orthographicSize) * h, d.z);
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] _bytes = new byte[0];

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { }

		/// <summary>
		/// Any bytes give true here; Unity gives false for data that is not PNG or JPG.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			_bytes = data ?? new byte[0];
			return true;
		}

		public byte[] EncodeToPNG() { return _bytes; }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			_bytes = RenderTexture.active?._bytes ?? new byte[0];
		}

		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		internal byte[] _bytes = new byte[0];
		public static RenderTexture active;
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Debug.Log("[sound] " + clip.name + " at volume " + volumeScale);
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;

		/// <summary>
		/// Unlike Unity, torque is not divided by inertia and never turns the body.
		/// </summary>
		public void AddTorque(float torque) { angularVelocity += torque; }

		internal void _Step(float dt)
		{
			if (isKinematic) return;
			velocity = velocity + Physics2D.gravity * (gravityScale * dt);
			transform.localPosition = transform.localPosition + (Vector3)(velocity * dt);
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = new Vector2(1f, 1f);
	}

	public class CircleCollider2D : Collider2D
	{
		public Vector2 center;
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; }
		public Collision2D(GameObject other) { gameObject = other; }
	}
}
