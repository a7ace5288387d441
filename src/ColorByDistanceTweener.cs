/*
 * Each frame, tints the UIWidget on this object by blending from fullColor toward dimmedColor by a
 * DistanceTweener's tweenedValue.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class ColorByDistanceTweener : MonoBehaviour 
{
    public Color fullColor = Color.white;
    public Color dimmedColor = Color.gray;

    [Tooltip("if tweener is left null, automatically uses the one on this game object. if still null looks up parent chain")]
    public DistanceTweener tweener;

    private UIWidget _target;

	// Use this for initialization
	void Start () 
    {
        if (tweener == null)
        {
            // The search starts on this object and then walks up through its parents.
            tweener = NGUITools.FindInParents<DistanceTweener>(gameObject);
        }

        _target = gameObject.GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        float dist = tweener.tweenedValue;

        // 0 gives fullColor, 1 gives dimmedColor, and 0.5 gives the midpoint.
        _target.color = Color.Lerp(fullColor, dimmedColor, dist);
	}
}
