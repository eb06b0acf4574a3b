/*
 * Each frame, copies the local scale of `reference` onto this object; `reference` must be assigned
 * for this to work.
 */
using UnityEngine;

public class anchorAtPoint : MonoBehaviour
{
	public GameObject reference;
	public RectTransform canvasRect;
	public RectTransform rectTransform;

	Vector2 ViewportPosition;
	Vector2 WorldObject_ScreenPosition;
	float percentX;
	float percentY;
	Vector3 refThing;
	Vector2 viewportThing;
	public float z;
	void Start(){}
	void Update()
	{
		transform.localScale = reference.transform.localScale;
	}
}
