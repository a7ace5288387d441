// Stand-in for the NGUI 2.x controls (UIButton, UISlider, UIPanel, UICenterOnChild, NGUITools): keeps their state; no input or drawing.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled { get; set; } = true;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	/// <summary>Slider position, 0 to 1.</summary>
	public float sliderValue { get => mValue; set => mValue = Mathf.Clamp01(value); }
}

public class UIPanel : MonoBehaviour
{
	/// <summary>Clip centre x, y and size x, y.</summary>
	public Vector4 clipRange { get; set; }
}

/// <summary>Centres a scroll view on one child; the game polls centeredObject.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	/// <summary>Centres on target at once (no spring): it becomes the centred object.</summary>
	public void CenterTo(Transform target)
	{
		if (target != null) centeredObject = target.gameObject;
	}
}

public static class NGUITools
{
	/// <summary>The first T on go or on the nearest parent that has one; null if none.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
