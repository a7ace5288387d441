/*
 * Switches the bloom and colour-curve effects and a letterbox overlay on when this component is
 * enabled and off when it is disabled. OnEnable and OnDisable gate each effect with the same
 * DeviceInfo check. The static helpers toggle the component on the main camera.
 */
using UnityEngine;

public class CinematicFilter : MonoBehaviour
{
    public ColorCorrectionCurves curves;
    public Bloom bloom;

    public GameObject letterBoxPrefab;
    private GameObject letterBox;

    void OnEnable()
    {
        if (!DeviceInfo.IsLowShaderGraphics)
        {
            bloom.enabled = true;
            curves.enabled = true;
        }

        if (!DeviceInfo.IsLowGraphics)
        {
            letterBox = Instantiate(letterBoxPrefab) as GameObject;
        }
    }

    void OnDisable()
    {
        if (!DeviceInfo.IsLowShaderGraphics)
        {
            bloom.enabled = false;
            curves.enabled = false;
        }
        
		if(!DeviceInfo.IsLowGraphics)
		{
			Destroy(letterBox);
		}
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both statics require a CinematicFilter on the camera tagged as main.
    /// </summary>
    public static bool IsCinematicFilterOn()
    {
        return Camera.main.GetComponent<CinematicFilter>().enabled;
    }

    public static void SetCinematicFilter(bool on)
    {
        Camera.main.GetComponent<CinematicFilter>().enabled = on;
    }
}
