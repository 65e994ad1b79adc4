// Stand-in for the audio toolkit's AudioController and AudioObject (no sound device): keeps the
// playing objects until they are stopped, and the category volumes. Which ids are in which category
// is data the scene gives. A fade-out stops at once. Only the members the game's scripts call.
using System.Collections.Generic;

public class AudioObject
{
	public string audioID;
	public string category;
	public float volume;

	public void Stop()
	{
		AudioController.playing.Remove(this);
	}
}

public static class AudioController
{
	internal static readonly List<AudioObject> playing = new List<AudioObject>();
	private static readonly Dictionary<string, string> categoryOfId = new Dictionary<string, string>();
	private static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

	/// <summary>
	/// Host: forgets every sound and category, ready for a new scene.
	/// </summary>
	public static void Clear()
	{
		playing.Clear();
		categoryOfId.Clear();
		categoryVolumes.Clear();
	}

	/// <summary>
	/// Host: the scene's category of these ids, at full volume.
	/// </summary>
	public static void AddCategory(string category, params string[] audioIDs)
	{
		categoryVolumes[category] = 1f;
		foreach (string id in audioIDs)
		{
			categoryOfId[id] = category;
		}
	}

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, 1f, 0f, 0f);
	}

	public static AudioObject Play(string audioID, float volume, float delay, float startTime)
	{
		AudioObject audioObject = new AudioObject { audioID = audioID, category = categoryOfId.GetValueOrDefault(audioID), volume = volume };
		playing.Add(audioObject);
		return audioObject;
	}

	public static void Stop(string audioID, float fadeOut)
	{
		playing.RemoveAll(a => a.audioID == audioID);
	}

	public static void SetCategoryVolume(string category, float volume)
	{
		categoryVolumes[category] = volume;
	}

	public static float GetCategoryVolume(string category)
	{
		return categoryVolumes.GetValueOrDefault(category, 1f);
	}

	public static AudioObject[] GetPlayingAudioObjects()
	{
		return playing.ToArray();
	}

	public static AudioObject[] GetPlayingAudioObjectsInCategory(string category)
	{
		return playing.FindAll(a => a.category == category).ToArray();
	}
}
