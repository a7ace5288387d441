/*
 * Holds the target level of a two-step load in the static TargetLevel. On Start it survives scene
 * changes and hands TargetLevel to LoadScreenLogic.LoadLevelFromLoader. When
 * "FinishedLoadingLevel" arrives, it waits animDelay, plays every GoKit tween flow under it and
 * destroys itself two seconds later.
 */
using System;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    public float animDelay;
    public static string TargetLevel;

    /// <summary>
    /// Reads TargetLevel, so it gives the last requested level even before that load has finished.
    /// </summary>
    public static string LastSceneLoaded
    {
        get
        {
            return TargetLevel;
        }
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("FinishedLoadingLevel", new Callback(this.OnFinishedLoadingLevel));
    }

    private void OnEnable()
    {
        Messenger.AddListener("FinishedLoadingLevel", new Callback(this.OnFinishedLoadingLevel));
    }

    private void OnFinishedLoadingLevel()
    {
        base.Invoke("PlayAnim", this.animDelay);
    }

    private void PlayAnim()
    {
        foreach (GoKitTweenFlowComponent flow in base.gameObject.GetComponentsInChildren<GoKitTweenFlowComponent>())
        {
            flow.PlayFlow();
        }
        UnityEngine.Object.Destroy(base.gameObject, 2f);
    }

    private void Start()
    {
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        LoadScreenLogic.LoadLevelFromLoader(TargetLevel);
    }

    private void Update()
    {
    }
}
