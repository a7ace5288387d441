/*
 * Loads levels in two hops. LoadLevel sends "AboutToLoadLevel", clears the screens, shows the
 * loading prefab and stores the real target in SceneLoader.TargetLevel. It then creates a loader
 * that loads an empty loading scene after 1.2 seconds. SceneLoader's Start hands TargetLevel to
 * LoadLevelFromLoader, whose loader starts at once. Each loader survives scene changes, loads
 * asynchronously, sends "FinishedLoadingLevel" and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadScreenLogic : MonoBehaviour
{
    public GameObject blackOut;
    private float _delay;
    private bool _loading;
    public string levelToLoad = "UI_MainMenu";

    public static void LoadLevel(string levelName)
    {
        LoadLevel(levelName, false);
    }

    public static void LoadLevel(string levelName, bool blackOut)
    {
        Messenger.Invoke("AboutToLoadLevel");
        ScreenManager.instance.RemoveAllScreens(true);
        ScreenManager.instance.LoadScreenObject("LoadingPrefab");
        GameObject loaderObject = new GameObject();
        LoadScreenLogic logic = loaderObject.AddComponent<LoadScreenLogic>();
        logic.levelToLoad = "EmptyLoadingScene";
        if (DeviceInfo.IsOniPad)
        {
            logic.levelToLoad = "EmptyLoadingScene-hd";
        }
        logic._delay = 1.2f;
        SceneLoader.TargetLevel = levelName;
    }

    public static void LoadLevelFromLoader(string levelName)
    {
        GameObject loaderObject = new GameObject();
        LoadScreenLogic logic = loaderObject.AddComponent<LoadScreenLogic>();
        logic.levelToLoad = levelName;
    }

    private IEnumerator Load()
    {
        // An empty level name makes Load do nothing and leaves the loader object in place.
        if (this.levelToLoad != string.Empty)
        {
            AsyncOperation loadOperation = GameStartUp.LoadLevelAsync(this.levelToLoad);
            this._loading = true;
            yield return loadOperation;
            Messenger.Invoke("FinishedLoadingLevel");
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void Start()
    {
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
    }

    private void Update()
    {
        // A loader made by LoadLevelFromLoader keeps _delay at 0, so it goes negative on the first
        // Update and loading starts at once.
        this._delay -= Time.deltaTime;
        if ((this._delay < 0f) && !this._loading)
        {
            // Setting _loading here keeps later frames from starting a second coroutine before
            // Load runs.
            this._loading = true;
            base.StartCoroutine(this.Load());
        }
    }
}
