// Stand-in for the Unity engine (UnityEngine): the built-in components (box colliders, rigidbodies,
// audio, particles, animators, cameras, lights) as plain state, and the trigger queries of Physics.
// Not the engine's code; written from the game's calls.
using System;
using System.Linq;

namespace UnityEngine
{
	// A box: center and size in the object's space, scaled by the transform; rotation is not applied.
	public class Collider : Component
	{
		internal static int count;
		internal int id = ++count;
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<Collider>()).Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return c.enabled && (p - position).magnitude <= radius;
			}).ToArray();
		}
	}

	// No simulation: forces are only added up.
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 force;
		public void AddForce(Vector3 f) { force = force + f; }
		public void AddTorque(Vector3 t) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		public bool ignoreListenerVolume;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public static class AudioListener { public static float volume = 1f; }

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public float time;
		public void Clear() { }
		public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
	}

	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	public class Animator : Behaviour
	{
		public AnimatorUpdateMode updateMode;
		public string trigger;
		public void SetTrigger(string name) { trigger = name; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return Engine.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360f);
			return new Vector3(Screen.width * 0.5f + p.x / p.z * f, Screen.height * 0.5f + p.y / p.z * f, p.z);
		}
	}

	public class Light : Behaviour { public float intensity = 1f; }

	public class Texture : Object { public int width, height; }
	public class Material : Object { public Texture mainTexture; }

	public static class QualitySettings
	{
		public static int masterTextureLimit;
		public static void SetQualityLevel(int index) { }
	}

	public static class SystemInfo
	{
		public static int graphicsMemorySize { get { return 0; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}

	// There is no Java VM here, though the platform reads Android: making a Java class throws, as it
	// does off Android.
	public class AndroidJavaObject
	{
		public T Call<T>(string method) { throw new NotSupportedException("no Java VM"); }
		public T CallStatic<T>(string method) { throw new NotSupportedException("no Java VM"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string name) { throw new NotSupportedException("no Java VM: " + name); }
	}
}
