/*
 * Runs a tilt calibration screen. Start sets the position preference to "custom", spawns a player
 * and a camera, and enables player control after one real-time second. ResetPlayer puts the player
 * back at its spawn point and sends "recalibrate". While enabled, it hides the player when its own
 * GameScreen exits. The player and camera are destroyed together with this component.
 */
using System;
using System.Collections;
using UnityEngine;

public class CalibrationScreenLogic : MonoBehaviour
{
    public GameObject playerPrefab;
    public GameObject calibrationCameraPrefab;
    private GameObject _player;
    private GameObject _camera;
    private Vector3 _origPos;

    private void EnablePlayer()
    {
        this._player.GetComponent<PlayerControlForCalibration>().enabled = true;
    }

    private void OnDestroy()
    {
        UnityEngine.Object.Destroy(this._player);
        UnityEngine.Object.Destroy(this._camera);
    }

    private void OnDisable()
    {
        Messenger<GameScreen>.RemoveListener("exitingGameScreen", new Callback<GameScreen>(this.OnScreenExit));
    }

    private void OnEnable()
    {
        Messenger<GameScreen>.AddListener("exitingGameScreen", new Callback<GameScreen>(this.OnScreenExit));
    }

    private void OnScreenExit(GameScreen screen)
    {
        if (screen == base.GetComponent<GameScreen>())
        {
            this._player.SetActive(false);
        }
    }

    public void ResetPlayer()
    {
        this._player.transform.position = this._origPos;
        Messenger.Invoke("recalibrate");
    }

    private void Start()
    {
        PlayerPrefs.SetString("positionPreference", "custom");
        this._player = UnityEngine.Object.Instantiate(this.playerPrefab) as GameObject;
        this._player.GetComponent<PlayerControlForCalibration>().enabled = false;
        // The spawn position is kept so that ResetPlayer can return the player to it.
        this._origPos = this._player.transform.position;
        this._camera = UnityEngine.Object.Instantiate(this.calibrationCameraPrefab) as GameObject;
        // The wait uses realtimeSinceStartup, so it runs out even when the time scale is zero.
        base.StartCoroutine(this.WaitToEnable(1));
    }

    private void Update()
    {
    }

    private IEnumerator WaitToEnable(int timeToWait)
    {
        float timeToResume = Time.realtimeSinceStartup + timeToWait;
        while (Time.realtimeSinceStartup < timeToResume)
        {
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
        this.EnablePlayer();
    }
}
