using UnityEngine;

/// <summary>
/// Marks the root of a screen that ScreenManager put on its stack; ExitScreen closes it.
/// </summary>
public class GameScreen : MonoBehaviour
{
    /// <summary>
    /// Announces "exitingGameScreen" with this screen, then takes the screen off the stack.
    /// </summary>
    public void ExitScreen()
    {
        Messenger<GameScreen>.Invoke("exitingGameScreen", this);
        if (ScreenManager.instance != null)
        {
            ScreenManager.instance.RemoveScreen(base.gameObject, false);
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
