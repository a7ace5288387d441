using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of UI screens. A screen is made from the prefab of its name and placed under
/// this object; each scene's UI root holds one manager.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public static ScreenManager instance;

    /// <summary>
    /// The open screens, bottom first; each is named after the screen it was made from.
    /// </summary>
    public List<GameObject> screens = new List<GameObject>();
    /// <summary>
    /// The loading screen shown by LoadScreenObject; it is not on the stack.
    /// </summary>
    public GameObject loadScreen;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Makes the named screen at once, puts it on top of the stack and returns it.
    /// </summary>
    public GameObject AddScreen(string screenName)
    {
        this.screens.RemoveAll(s => s == null);
        GameObject screen = this.MakeScreenObject(screenName);
        this.screens.Add(screen);
        return screen;
    }

    /// <summary>
    /// Adds the named screen after delay seconds of game time; returns it only when there is no
    /// delay (null otherwise).
    /// </summary>
    public GameObject AddScreen(string screenName, float delay)
    {
        if (delay <= 0f)
        {
            return this.AddScreen(screenName);
        }
        base.StartCoroutine(this.AddScreenAfter(screenName, delay));
        return null;
    }

    /// <summary>
    /// Closes the top screen.
    /// </summary>
    public void PopScreen()
    {
        this.screens.RemoveAll(s => s == null);
        if (this.screens.Count > 0)
        {
            this.RemoveScreen(this.screens[this.screens.Count - 1], false);
        }
    }

    /// <summary>
    /// Takes the screen off the stack and destroys it; immediate also hides it at once instead of
    /// at the end of the frame.
    /// </summary>
    public void RemoveScreen(GameObject screen, bool immediate)
    {
        this.screens.Remove(screen);
        if (screen == null)
        {
            return;
        }
        if (immediate)
        {
            screen.SetActive(false);
        }
        UnityEngine.Object.Destroy(screen);
    }

    /// <summary>
    /// Closes every screen, top first.
    /// </summary>
    public void RemoveAllScreens(bool immediate)
    {
        for (int i = this.screens.Count - 1; i >= 0; i--)
        {
            this.RemoveScreen(this.screens[i], immediate);
        }
    }

    /// <summary>
    /// Shows the named loading screen outside the stack, so clearing the screens leaves it.
    /// </summary>
    public void LoadScreenObject(string name)
    {
        this.loadScreen = this.MakeScreenObject(name);
    }

    private GameObject MakeScreenObject(string screenName)
    {
        GameObject prefab = Resources.Load(screenName) as GameObject;
        GameObject screen = UnityEngine.Object.Instantiate(prefab) as GameObject;
        screen.name = screenName;
        screen.transform.parent = base.transform;
        return screen;
    }

    private IEnumerator AddScreenAfter(string screenName, float delay)
    {
        // Counts the frames' time like Invoke, so callers can line up their own Invokes with it.
        while (delay > 0f)
        {
            yield return null;
            delay -= Time.deltaTime;
        }
        this.AddScreen(screenName);
    }
}
