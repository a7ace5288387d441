using UnityEngine;

public class PageSelector : MonoBehaviour {

	public UICenterOnChild centerManager;
	public GameObject targetPage;

	UISprite _sprite;

	// Use this for initialization
	void Start () {
		_sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		// Compares object identity, so any other centred page hides this dot.
		if(centerManager.centeredObject == targetPage) {
			_sprite.color = Color.white;
		} else {
			_sprite.color = new Color(1, 1, 1, 0);
		}
	}

}
