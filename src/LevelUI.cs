/*
 * Each frame, places this object at x = 0 and at a vertical fraction of the view, and scales it to
 * fractions of the view's width and height. The measurements come from the ScreenProportions on
 * the Lanes object.
 */
using UnityEngine;

public class LevelUI : MonoBehaviour
{
    Lanes lanes;
    ScreenProportions scrprop;
    [Range(0, 1)] public float yAnchorPercent;
    [Range(0, 1)] public float widthPercent;
    [Range(0, 1)] public float heightPercent;
    public float mult;

    Vector3 tempPos;
    Vector3 tempScale;

    void Start()
    {
        lanes = FindObjectOfType<Lanes>();
        scrprop = lanes.GetComponent<ScreenProportions>();
    }

    // Update is called once per frame
    void Update()
    {
        tempPos = transform.position;
        tempPos.x = 0;
        // For example, with worldMid.y 0 and worldUp.y 5, yAnchorPercent 0 gives y = −5, 0.5 gives
        // 0, and 1 gives 5.
        tempPos.y = scrprop.worldMid.y - scrprop.worldUp.y + scrprop.worldUp.y * 2 * yAnchorPercent;
        transform.position = tempPos;

        tempScale = transform.localScale;
        // With worldRight.x 3, widthPercent 0.5 and mult 1, the x scale is 3.
        tempScale.x = scrprop.worldRight.x * widthPercent * 2 * mult;
        tempScale.y = scrprop.worldUp.y * heightPercent * 2 * mult;
        transform.localScale = tempScale;
    }

}
