/*
 * Every frame, resizes and positions this object according to `space`, using ScreenProportions for
 * scale, font size, UI size and world extents. Positions map `percentX` and `percentY` from 0–1
 * across the screen. For the Text, UI and Button modes, `scaleInstead` swaps sizing or positioning
 * for a scale change; the three World-suffixed modes ignore it.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScaleUIWorld : MonoBehaviour {
	/// <summary>
	/// Found in Start and read by every branch of Update.
	/// </summary>
	ScreenProportions scrprop;
	public float ResFont;
	public float ResScale;
	public float percentY;
	public float percentX;
	public float ButtonX;
	public float ButtonY;
	/// <summary>
	/// Any negative value mirrors the object horizontally in World mode.
	/// </summary>
	public int signX;
	public Space space;
	public bool scaleInstead;
	public enum Space {World, Text, UI, Button, TextWorld, UIWorld, ButtonWorld}
	RectTransform canvas;
	Text text;
	Vector3 pos;
	Vector3 scale;
	RectTransform rect;
	/// <summary>
	/// In World mode, an object with this name is scaled but never repositioned.
	/// </summary>
	string plan = "Planet";
	public float resDivUI;
	void Start()
	{
		scrprop = FindObjectOfType<ScreenProportions>();
	}
	void Update()
	{
		if (space == Space.World)
		{
			scale = scrprop.GetScale(Vector3.one * ResScale);
			scale.x *= signX < 0 ? -1 : 1;
			transform.localScale = scale;
			if (transform.name != plan)
			{
				pos = transform.position;
				// x = percentX*2*worldRight.x - worldRight.x + worldMid.x; with worldRight.x 3 and
				// worldMid.x 0, percentX 0, 0.5 and 1 give -3, 0 and 3.
				pos.x = percentX 
					* scrprop.worldRight.x * 2 
					- scrprop.worldRight.x + scrprop.worldMid.x;
				pos.y = percentY 
					* scrprop.worldUp.y * 2 
					- scrprop.worldUp.y + scrprop.worldMid.y;
				transform.position = pos;
			}
		}
		if (space == Space.Text)
		{
			if (text == null)
			{
				text = GetComponent<Text>();
			}
			if (canvas == null)
			{
				canvas = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
			}
			text.fontSize = scrprop.GetFontSize(ResFont);
			// Here `scaleInstead` skips only the positioning; the font size is still set.
			if (!scaleInstead)
			{
			pos = transform.position;
			pos.x = percentX 
				* scrprop.worldRight.x * 2 
				- scrprop.worldRight.x + scrprop.worldMid.x;
			pos.y = percentY 
				* scrprop.worldUp.y * 2 
				- scrprop.worldUp.y + scrprop.worldMid.y;
			transform.position = pos;}
		}
		if (space == Space.UI)
		{
			if (canvas == null)
			{
				canvas = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
			}
			if (rect == null)
			{
				rect = GetComponent<RectTransform>();
			}
			// Sets a square `sizeDelta` of 100 times GetUISize(ResFont) on each axis; otherwise
			// sets the same kind of size from `ResScale` as localScale, with z = 1.
			if (!scaleInstead)
			{rect.sizeDelta = 
				scrprop.GetUISize(ResFont) * (Vector2.right * 100 + 
				Vector2.up * 100);}
			else if (scaleInstead)
			{transform.localScale = scrprop.GetUISize(ResScale) * Vector3.right * 100 +
				scrprop.GetUISize(ResScale) * Vector3.up * 100 + Vector3.forward;}
			pos = transform.position;
			pos.x = percentX 
				* scrprop.worldRight.x * 2 
				- scrprop.worldRight.x + scrprop.worldMid.x;
			pos.y = percentY 
				* scrprop.worldUp.y * 2 
				- scrprop.worldUp.y + scrprop.worldMid.y;
			transform.position = pos;
		}
		if (space == Space.Button)
		{
			if (canvas == null)
			{
				canvas = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
			}
			if (rect == null)
			{
				rect = GetComponent<RectTransform>();
			}
			// Width and height come from `ButtonX` and `ButtonY` separately, and localScale is
			// reset to one. With `scaleInstead`, only the scale is set and the position is left
			// alone.
			if (!scaleInstead)
			{
				rect.sizeDelta = 
					scrprop.GetUISize(ButtonX) * 
						Vector2.right * 100 + 
					scrprop.GetUISize(ButtonY) * 
						Vector2.up * 100;
				transform.localScale = Vector3.one;
				pos = transform.position;
				pos.x = percentX 
					* scrprop.worldRight.x * 2 
					- scrprop.worldRight.x + scrprop.worldMid.x;
				pos.y = percentY 
					* scrprop.worldUp.y * 2 
					- scrprop.worldUp.y + scrprop.worldMid.y;
				transform.position = pos;
			}
			else if (scaleInstead)
			{transform.localScale = scrprop.GetUISize(ResScale) * Vector3.right * 100 +
				scrprop.GetUISize(ResScale) * Vector3.up * 100 + Vector3.forward;}
		}
		// Works like Text with `scaleInstead` off: it always sets the font size and always
		// positions the object.
		if (space == Space.TextWorld)
		{
			if (text == null)
			{
				text = GetComponent<Text>();
			}
			if (canvas == null)
			{
				canvas = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
			}
			text.fontSize = scrprop.GetFontSize(ResFont);
			pos = transform.position;
			pos.x = percentX 
				* scrprop.worldRight.x * 2 
				- scrprop.worldRight.x + scrprop.worldMid.x;
			pos.y = percentY 
				* scrprop.worldUp.y * 2 
				- scrprop.worldUp.y + scrprop.worldMid.y;
			transform.position = pos;
		}
		if (space == Space.UIWorld)
		{
			if (canvas == null)
			{
				canvas = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
			}
			if (rect == null)
			{
				rect = GetComponent<RectTransform>();
			}
			rect.sizeDelta = 
				scrprop.GetUISize(ResFont) * (Vector2.right * 100 + 
				Vector2.up * 100);
			pos = transform.position;
			pos.x = percentX 
				* scrprop.worldRight.x * 2 
				- scrprop.worldRight.x + scrprop.worldMid.x;
			pos.y = percentY 
				* scrprop.worldUp.y * 2 
				- scrprop.worldUp.y + scrprop.worldMid.y;
			transform.position = pos;
		}
		if (space == Space.ButtonWorld)
		{
			if (canvas == null)
			{
				canvas = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
			}
			if (rect == null)
			{
				rect = GetComponent<RectTransform>();
			}
			rect.sizeDelta = 
				scrprop.GetUISize(ButtonX) * 
					Vector2.right * 100 + 
				scrprop.GetUISize(ButtonY) * 
					Vector2.up * 100;
			pos = transform.position;
			pos.x = percentX 
				* scrprop.worldRight.x * 2 
				- scrprop.worldRight.x + scrprop.worldMid.x;
			pos.y = percentY 
				* scrprop.worldUp.y * 2 
				- scrprop.worldUp.y + scrprop.worldMid.y;
			transform.position = pos;
		}
	}
}
