// Stand-in for the 2D Toolkit sprite classes: keeps the sprite colour that the game reads and sets.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
}
