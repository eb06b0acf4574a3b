/*
 * Each frame, this can move the object to a screen-relative point taken from the ScreenProportions
 * found in Start, then sets its x and y scale with z held at 1. UI objects always scale from
 * ResWidth against screen length. Other objects use height or length, whichever screen side is
 * larger.
 */
using UnityEngine;

public class ScaleWithScreen : MonoBehaviour {

    private float ResLength;
    private float ResHeight;
    public float ResWidth;
    public float ResTall;
    public bool UI;
    public enum Anchor {Center, Bottom};
    public Anchor anchor;
    public float percentUpOfScreen;

    private ScreenProportions scrprop;

    public float depthOffset;
    public bool anchorBool;

    private Vector3 pos;

    void Start()
    {
        scrprop = FindObjectOfType<ScreenProportions>();
    }

    // Update is called once per frame
    void Update () {

        if (anchorBool)
        {
            if (anchor == Anchor.Bottom)
            {
                // The midpoint minus worldUp is the bottom edge, and percentUpOfScreen lifts it by
                // that fraction of worldUp.y; 0.5 gives halfway to the middle.
                pos = scrprop.worldMid - scrprop.worldUp + Vector3.forward * depthOffset;
                pos.y += (scrprop.worldUp.y * percentUpOfScreen);
                transform.position = pos;
               
            }
            if (anchor == Anchor.Center)
            {
                transform.position = scrprop.worldMid + Vector3.forward * depthOffset;
            }
        }

        ResLength = scrprop.ResLengthScreen;
        ResHeight = scrprop.ResHeightScreen;

        if (UI)
        {
            transform.localScale = Vector3.forward + (Vector3.up + Vector3.right) * ResWidth * scrprop.tempLength / ResLength; // value entered is always based of width of screen
        }

        if (!UI)
        {
            if (scrprop.heightScreen >= scrprop.lengthScreen)
            {
                // Equal sides also take this branch, so square screens scale by height.
                transform.localScale = Vector3.forward + (Vector3.up + Vector3.right) * ResTall * scrprop.tempHeight / ResHeight;
            }
            if (scrprop.lengthScreen > scrprop.heightScreen)
            {
                transform.localScale = Vector3.forward + (Vector3.up + Vector3.right) * ResWidth * scrprop.tempLength / ResLength;
            }
        }


    }
}
