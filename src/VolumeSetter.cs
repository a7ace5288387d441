using UnityEngine;

/// <summary>
/// Applies the volumes stored by AudioVolumeSetup to the audio mixer, one volume event for the
/// music and one for the sound effects.
/// </summary>
public static class VolumeSetter
{
    public const string MUSIC_VOLUME_EVENT = "music/set_volume";
    public const string SFX_VOLUME_EVENT = "sfx/set_volume";

    public static void Set()
    {
        Fabric.EventManager.Instance.PostEvent(MUSIC_VOLUME_EVENT, Fabric.EventAction.SetVolume, AudioVolumeSetup.GetMusicVolume(), null);
        Fabric.EventManager.Instance.PostEvent(SFX_VOLUME_EVENT, Fabric.EventAction.SetVolume, AudioVolumeSetup.GetSFXVolume(), null);
    }
}
