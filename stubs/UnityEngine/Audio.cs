// Stand-in for the Unity engine's audio: clips with a length, and sources that keep clip, volume,
// mute and isPlaying. No sound is made.
namespace UnityEngine
{
	public class MissingReferenceException : System.Exception
	{
		public MissingReferenceException (string message) : base (message) { }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop, playOnAwake = true;
		bool muted;
		/// <summary>Like Unity's own members, it throws once the source is destroyed.</summary>
		public bool mute { get { Live (); return muted; } set { Live (); muted = value; } }
		void Live () { if (destroyed) throw new MissingReferenceException ("The AudioSource has been destroyed"); }
		bool playing;
		double endsAt;

		public bool isPlaying { get { return playing && (loop || Engine.time < endsAt); } }
		public void Play ()
		{
			playing = clip != null;
			endsAt = Engine.time + (clip == null ? 0 : clip.length);
		}
		public void Stop () { playing = false; }
		public void Pause () { playing = false; }
		public void UnPause () { playing = clip != null; }
		/// <summary>The last clip played as a one-shot, for the start program's screen.</summary>
		public AudioClip lastOneShot;
		public void PlayOneShot (AudioClip c) { lastOneShot = c; }
		public void PlayOneShot (AudioClip c, float volumeScale) { lastOneShot = c; }
	}
}

namespace UnityEngine.Analytics
{
	/// <summary>Stand-in for Unity Analytics: each event and its values go to the log.</summary>
	public static class Analytics
	{
		public static AnalyticsResult CustomEvent (string name, System.Collections.Generic.IDictionary<string, object> data)
		{
			var parts = new System.Collections.Generic.List<string> ();
			foreach (var kv in data) parts.Add (kv.Key + "=" + kv.Value);
			Debug.Log ("Analytics event " + name + ": " + string.Join (", ", parts));
			return AnalyticsResult.Ok;
		}
	}
	public enum AnalyticsResult { Ok }
}
