/*
 * Maps game modes to background objects. On each "OnMainMenuChangedGameMode" message, it fades in
 * every entry whose mode matches and fades out all the others through their BGFadeListener.
 */
using System;
using UnityEngine;

public class BGFader : MonoBehaviour
{
    public BGEntry[] entries;
    private BGEntry _currentItem;

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so mode changes are heard even while the
        // object is inactive.
        Messenger<GameType>.AddListener("OnMainMenuChangedGameMode", new Callback<GameType>(this.OnItemChange));
    }

    private void OnDestroy()
    {
        Messenger<GameType>.RemoveListener("OnMainMenuChangedGameMode", new Callback<GameType>(this.OnItemChange));
    }

    private void OnItemChange(GameType newMode)
    {
        foreach (BGEntry entry in this.entries)
        {
            if (entry.listenerType == newMode)
            {
                entry.targetObjectToFade.GetComponent<BGFadeListener>().FadeIn();
            }
            else
            {
                entry.targetObjectToFade.GetComponent<BGFadeListener>().FadeOut();
            }
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Serializable so the entries array can be filled in the inspector, one mode and one target
    /// per row.
    /// </summary>
    [Serializable]
    public class BGEntry
    {
        [SerializeField]
        public GameType listenerType;
        [SerializeField]
        public GameObject targetObjectToFade;
    }
}
