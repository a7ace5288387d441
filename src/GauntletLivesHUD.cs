/*
 * Shows the player's lives as a row of life icons over empty slots, driven by the "playerdamaged"
 * message. Init runs on the first LateUpdate: it finds the Player-tagged object, draws its total
 * lives and destroys empty slots beyond that count. Each hit redraws every icon from scratch, then
 * animates the icon just lost dropping, turning and fading.
 */
using UnityEngine;
using System.Collections.Generic;

public class GauntletLivesHUD : MonoBehaviour
{
    public List<GameObject> liveIcons;
    public List<GameObject> emptyIcons;

    private bool _inited = false;

    void Start()
    {
    }

    private void Init()
    {
        // Set before the first draw because OnPlayerHit ignores every call until _inited is true.
        _inited = true;
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            PlayerControl control = player.GetComponent<PlayerControl>();

            OnPlayerHit(control.totalLives);

            //remove the leftovers
            InitBlanks(control.totalLives);
        }
    }

    void OnEnable()
    {
        Messenger<int>.AddListener("playerdamaged", OnPlayerHit);
    }

    void OnDisable()
    {
        Messenger<int>.RemoveListener("playerdamaged", OnPlayerHit);
    }

    private void InitBlanks(int maxLives)
    {
        // With 5 empty icons and maxLives 3, toRemove is 2 and minimumIndex is 2, so indices 4 and
        // 3 are removed, leaving one slot per life.
        int toRemove = emptyIcons.Count - maxLives;
        int minimumIndex = emptyIcons.Count - 1 - toRemove;

        // Icons are gathered first and removed afterwards, so emptyIcons is not changed while the
        // loop indexes it.
        List<GameObject> toDestroy = new List<GameObject>();

        for (int i = emptyIcons.Count - 1; i > minimumIndex; i--)
        {
            toDestroy.Add(emptyIcons[i]);
            emptyIcons[i].SetActive(false);
        }

        foreach(GameObject icon in toDestroy)
        {
            emptyIcons.Remove(icon);

            Destroy(icon);
        }
    }

    private void OnPlayerHit(int livesLeft)
    {
        if (!_inited)
            return;

        //hide all lives
        foreach(GameObject icon in liveIcons)
        {
            icon.SetActive(false);
        }

        //show empty
        foreach (GameObject icon in emptyIcons)
        {
            icon.SetActive(true);
        }

        //then show everything upto the current live
        for (int i = 0; i < livesLeft; i++)
        {
            // Both liveIcons and emptyIcons need at least livesLeft entries, or this indexing
            // throws.
            GameObject icon = liveIcons[i];
            icon.SetActive(true);

            UISpriteColor sprite = icon.GetComponentInChildren<UISpriteColor>();

            //reset the icon
            icon.transform.localScale = Vector3.one;
            sprite.UIColor = Color.white;

            // The first child is reset because the loss animation moves and rotates it; otherwise
            // a reused icon would stay displaced.
            Transform cube = icon.transform.GetChild(0);

            cube.localRotation = Quaternion.identity;
            cube.localPosition = Vector3.zero;
            
            emptyIcons[i].SetActive(false);
        }


        //animate away the final live icon
        int currentLivesShown = livesLeft;
        // The icon just past the remaining lives is the one lost; at full lives, or below zero
        // after a revive at 0 lives, there is none to animate. liveIcons must hold the maximum
        // lives count of icons.
        if (currentLivesShown >= 0 && currentLivesShown < DifficultyModeSetup.GetMaxLivesForDifficulty())
        {
            GameObject icon = liveIcons[currentLivesShown];
            icon.SetActive(true);

            UISpriteColor sprite = icon.GetComponentInChildren<UISpriteColor>();

            // The fade waits 0.35 s and lasts 0.3 s, so it ends at 0.65 s, before the 0.75 s drop
            // and shrink finish.
            Go.to(sprite, .3f, new GoTweenConfig().addTweenProperty(new ColorTweenProperty("UIColor", new Color(1f, 1f, 1f, 0f))).setDelay(.35f));
            Go.to(icon.transform, .75f, new GoTweenConfig().scale(.85f).setEaseType(GoEaseType.ExpoIn));

            Transform cube = icon.transform.GetChild(0);

            Go.to(cube, .75f, new GoTweenConfig().setEaseType(GoEaseType.ExpoIn).localPosition(new Vector3(0f, -30f, 0f), true).localRotation(Quaternion.AngleAxis(-90f, Vector3.forward)));
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Init is tried each LateUpdate until it runs once; because _inited is set even when no Player
    /// is found, the HUD then stays undrawn.
    /// </summary>
    void LateUpdate()
    {
        if (!_inited)
            Init();
    }

}
