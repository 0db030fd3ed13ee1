// Stand-in for UnityEngine's built-in components and assets that play or draw nothing here:
// AudioClip, AudioSource, Animator, Animation, ParticleSystem (they remember their state), Camera and
// RectTransformUtility (points map plainly, screen = world, 2D), Canvas, PolygonCollider2D, Material.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class Material : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		/// <summary>True after Play until Stop or Pause.</summary>
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		internal readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
		internal string lastTrigger;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetTrigger(string name) { lastTrigger = name; }
	}

	public class Animation : Behaviour
	{
		internal bool isPlaying;

		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		internal bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		/// <summary>Screen = world (2D).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class Canvas : Behaviour { }

	public class PolygonCollider2D : Behaviour { }

	public static class RectTransformUtility
	{
		/// <summary>The point minus the rect's world position (screen = world, scale applied); always true.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}
	}
}
