// Stand-in for Audio Toolkit (AudioController): not Audio Toolkit itself. Nothing sounds; a played
// clip is an AudioObject that lasts a short while, so callers that wait on its length go on.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject
{
	/// <summary>Every clip lasts a tenth of a second.</summary>
	public float clipLength { get { return 0.1f; } }
}

public static class AudioController
{
	/// <summary>When each clip played ends, in game time.</summary>
	static readonly Dictionary<string, float> playing = new Dictionary<string, float>();

	public static AudioObject Play(string audioID)
	{
		var clip = new AudioObject();
		playing[audioID] = Time.time + clip.clipLength;
		return clip;
	}

	public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
	{
		playing[audioID] = float.PositiveInfinity;
		return new AudioObject();
	}

	public static bool IsPlaying(string audioID) { return playing.TryGetValue(audioID, out float end) && Time.time < end; }

	public static bool Stop(string audioID) { return playing.Remove(audioID); }

	public static bool Stop(string audioID, float fadeOutLength) { return Stop(audioID); }

	public static bool StopMusic(float fadeOut)
	{
		playing.Clear();
		return true;
	}
}
