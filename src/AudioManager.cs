using UnityEngine;
using ServiceManager;

/// <summary>
/// Applies the stored sound setting to the listener's volume.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	public static AudioManager Ins
	{
		get { return Instance; }
	}

	public void CheckSoundStatus()
	{
		AudioListener.volume = (bool)Settings.Local.IsSoundOn.Value ? 1f : 0f;
	}

	public void ToggleSound()
	{
		Settings.Local.IsSoundOn.Value = !(bool)Settings.Local.IsSoundOn.Value;
		CheckSoundStatus();
	}
}
