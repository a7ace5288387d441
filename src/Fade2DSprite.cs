/*
 * Fades a tk2dSprite's alpha to zero linearly over fadeTime, after a delay, using TimeManager's
 * clock. Re-enabling the component restarts the delay and restores the original colour.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class Fade2DSprite : MonoBehaviour
{
    private float timeLeft;
    private float delayLeft;
    public float fadeTime = 1.0f;
    public float delay = 0.5f;

    private tk2dSprite _sprite;
    private Color _origColor;


    // Use this for initialization
    void Start()
    {
        delayLeft = delay;
        timeLeft = fadeTime;
        _sprite = GetComponent<tk2dSprite>();
        _origColor = _sprite.color;
    }

    void OnDisable()
    {
    }

    void OnEnable()
    {
        delayLeft = delay;
        timeLeft = fadeTime;
        // On first activation OnEnable runs before Start, so _sprite is not yet fetched.
        if (_sprite)
        {
            _sprite.color = _origColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (delayLeft > 0.0f)
        {
            delayLeft -= TimeManager.deltaTime;
            return;
        }

        timeLeft -= TimeManager.deltaTime;
        // With fadeTime 1 and timeLeft 0.25 this gives 0.75, leaving a quarter of the original
        // alpha. Past the end, Mathf.Lerp clamps the result, so alpha stays 0.
        float lerper = 1f - (timeLeft / fadeTime);
        float a = Mathf.Lerp(_origColor.a, 0.0f, lerper);

        Color newColor = _sprite.color;
        newColor.a = a;
        _sprite.color = newColor;
    }
}
