/*
 * Keeps music and sound-effect volume in line with on/off flags held by AudioVolumeSetup. It
 * applies the stored flags on Awake and flips them when the toggle messages arrive through
 * Messenger, each change ending in VolumeSetter.Set.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioSettingsToggler : MonoBehaviour
{

   /// <summary>
   /// Broadcasting either message name through Messenger flips the matching flag.
   /// </summary>
   public static string MSG_TOGGLE_SFX = "togglesfx";
   public static string MSG_TOGGLE_MUSIC = "togglemusic";

   public GameObject musicObject;
   public List<GameObject> sfxObjects = new List<GameObject>();

   void Awake()
   {
      // Applies the stored flags at load, before any toggle can arrive.
      CommitSFX();
      CommitMusic();
   }

   // Use this for initialization
   void Start () {
   
   }
   
   // Update is called once per frame
   void Update () {
   
   }

   void OnEnable()
   {
      // Listeners exist only while enabled; OnDisable removes these same handlers.
      Messenger.AddListener(MSG_TOGGLE_SFX, ToggleSFX);
      Messenger.AddListener(MSG_TOGGLE_MUSIC, ToggleMusic);
   }

   void OnDisable()
   {
      Messenger.RemoveListener(MSG_TOGGLE_SFX, ToggleSFX);
      Messenger.RemoveListener(MSG_TOGGLE_MUSIC, ToggleMusic);
   }

   void ToggleMusic()
   {
      // Flips the stored flag, then CommitMusic reads it back to set the volume.
      AudioVolumeSetup.SetMusic(!AudioVolumeSetup.MusicOn());

      CommitMusic();
   }

   void ToggleSFX()
   {
      AudioVolumeSetup.SetSFX(!AudioVolumeSetup.SFXOn());

      CommitSFX();
   }

   void CommitMusic()
   {
      bool onFlag = AudioVolumeSetup.MusicOn();

      // Volume is only ever full (1) or silent (0), never anything in between.
      if(onFlag)
      {
         AudioVolumeSetup.SetMusicVolume(1f);
         VolumeSetter.Set();
      }

      else
      {
         AudioVolumeSetup.SetMusicVolume(0f);
         VolumeSetter.Set();
      }
   }

   void CommitSFX()
   {
      bool onFlag = AudioVolumeSetup.SFXOn();

      if(onFlag)
      {
         AudioVolumeSetup.SetSFXVolume(1f);
         VolumeSetter.Set();
      }

      else
      {
         AudioVolumeSetup.SetSFXVolume(0f);
         VolumeSetter.Set();
      }

      foreach(GameObject g in sfxObjects)
      {
      }
   }


}
