// Stand-in for NGUI's widgets: a label keeps the text it would draw, a sprite the picture.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
}
