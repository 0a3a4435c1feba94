// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (engine not available here): silent, holds values.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		float fEnd = -1f;

		/// <summary>True from Play until clip.length seconds of game time passed (always while looping).</summary>
		public bool isPlaying { get { return fEnd >= 0f && (loop || Time.time < fEnd); } }

		public void Play()
		{
			if (clip == null) return;
			fEnd = Time.time + clip.length;
		}

		public void Stop() { fEnd = -1f; }

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot == null) return;
			fEnd = Math.Max(fEnd, Time.time + oneShot.length);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
