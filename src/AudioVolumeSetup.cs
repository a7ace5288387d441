using UnityEngine;

/// <summary>
/// The stored audio settings: music and sound effects each on or off (on by default) and a
/// volume 0..1 (1 by default). VolumeSetter applies the volumes to the mixer.
/// </summary>
public static class AudioVolumeSetup
{
    public const string MUSIC_ON = "musicOn";
    public const string SFX_ON = "sfxOn";
    public const string MUSIC_VOLUME = "musicVolume";
    public const string SFX_VOLUME = "sfxVolume";

    public static bool MusicOn()
    {
        return PlayerPrefs.GetInt(MUSIC_ON, 1) == 1;
    }

    public static void SetMusic(bool on)
    {
        PlayerPrefs.SetInt(MUSIC_ON, on ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool SFXOn()
    {
        return PlayerPrefs.GetInt(SFX_ON, 1) == 1;
    }

    public static void SetSFX(bool on)
    {
        PlayerPrefs.SetInt(SFX_ON, on ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat(MUSIC_VOLUME, 1f);
    }

    public static void SetMusicVolume(float v)
    {
        PlayerPrefs.SetFloat(MUSIC_VOLUME, Mathf.Clamp01(v));
    }

    public static float GetSFXVolume()
    {
        return PlayerPrefs.GetFloat(SFX_VOLUME, 1f);
    }

    public static void SetSFXVolume(float v)
    {
        PlayerPrefs.SetFloat(SFX_VOLUME, Mathf.Clamp01(v));
    }
}
