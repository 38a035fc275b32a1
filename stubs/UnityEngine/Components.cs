// Stand-in for the game engine's built-in components (the engine itself can't be had here):
// 2D trigger colliders, the animator's on/off switch and silent audio.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal virtual float Radius { get { return 0; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	// A unit square: its world radius is 0.7071 times the world scale x.
	public class PolygonCollider2D : Collider2D
	{
		internal override float Radius { get { return 0.7071f; } }
	}

	public class Animator : Behaviour
	{
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
