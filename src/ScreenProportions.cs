/*
 * Measures the camera's view in world units and pixels, and scales design-size values to it. Start
 * and Update run the same recompute: screen edge points pass through Camera.main into world space,
 * the longer side sets mult and fontMult, and these give lengthScreen and heightScreen. The Get
 * methods multiply a design value by these sizes' ratio to ResLengthScreen or ResHeightScreen.
 */
using UnityEngine;

public class ScreenProportions : MonoBehaviour
{
    public GameObject Stars;
    public GameObject Earth;
    public float lengthScreen;
    public float heightScreen;

    public float ResLengthScreen;
    public float ResHeightScreen;
    public Vector3 ResScaleStars;
    public Vector3 ResScaleEarth;
    public float ResScaleShips = .9f;
    public float ResYStars;
    public float ResYEarth;
    public float ResYBeam;
    public Vector3 ResBeamScale;
    public Vector3 ResTurretScale;
    public Vector3 ResLittleScale;
    public Vector3 ResMiddleScale;
    public Vector3 ResStrongScale;
    public Vector3 ResMegaScale;
    public Vector3 ResCannonBallScale;
    public Vector3 ResAlienBulletScale;
    public Vector3 ResCoinScale;

    public float mult = 1;
    public float divider = 7;
    public float fontDivider = 1;
    public float fontMult;

    public Vector3 screenMid;
    public Vector3 screenUp;
    public Vector3 screenRight;

    public Vector3 worldMid;
    public Vector3 worldUp;
    public Vector3 worldRight;

    public float tempLength;
    public float tempHeight;
    private float screenHeight;
    private float screenLength;

    /// <summary>
    /// Run once from Start; each call shrinks the four ship scales again, so (1,1,1) becomes
    /// (0.9,0.9,0.9) and then (0.81,0.81,0.81).
    /// </summary>
    private void UpdateScales()
    {
        ResLittleScale *= ResScaleShips;
        ResMiddleScale *= ResScaleShips;
        ResStrongScale *= ResScaleShips;
        ResMegaScale *= ResScaleShips;
    }

    public Vector3 GetScale(Vector3 ResScale)
    {
        // Uses the ratio of whichever derived size is smaller to its reference; all three
        // components, z included, are scaled.
        if (heightScreen < lengthScreen)
        {
            return ResScale * (heightScreen / ResHeightScreen);
        }

        if (lengthScreen <= heightScreen)
        {
            return ResScale * (lengthScreen / ResLengthScreen);
        }

        // Reached only when a size is NaN, since both comparisons above are then false; here z is
        // reset to 1.
        ResScale *= lengthScreen / ResLengthScreen;
        ResScale.z = 1;
        return ResScale;
    }

    /// <summary>
    /// Same rule as GetScale, but on the raw world view width and height rather than the derived
    /// sizes.
    /// </summary>
    public Vector3 GetScaleTemp(Vector3 ResScale)
    {
        if (tempHeight < tempLength)
        {
            return ResScale * (tempHeight / ResHeightScreen);
        }

        if (tempLength <= tempHeight)
        {
            return ResScale * (tempLength / ResLengthScreen);
        }

        ResScale *= tempLength / ResLengthScreen;
        ResScale.z = 1;
        return ResScale;
    }

    /// <summary>
    /// The cast truncates toward zero after scaling, so 11.8 becomes 11.
    /// </summary>
    public int GetFontSize(float ResFont)
    {
        if (heightScreen < lengthScreen)
        {
            return (int) (fontMult * ResFont * (heightScreen / ResHeightScreen));
        }

        if (lengthScreen <= heightScreen)
        {
            return (int) (fontMult * ResFont * (lengthScreen / ResLengthScreen));
        }

        ResFont *= lengthScreen / ResLengthScreen;
        return (int) (fontMult * ResFont);
    }

    /// <summary>
    /// GetFontSize without the integer cut.
    /// </summary>
    public float GetUISize(float ResFont)
    {
        if (heightScreen < lengthScreen)
        {
            return fontMult * ResFont * (heightScreen / ResHeightScreen);
        }

        if (lengthScreen <= heightScreen)
        {
            return fontMult * ResFont * (lengthScreen / ResLengthScreen);
        }

        ResFont *= lengthScreen / ResLengthScreen;
        return fontMult * ResFont;
    }

    /// <summary>
    /// Uses the width ratio only, whatever the orientation, with z held at 1.
    /// </summary>
    public Vector3 GetScaleWide(Vector3 ResScale)
    {
        ResScale *= lengthScreen / ResLengthScreen;
        ResScale.z = 1;

        return ResScale;
    }

    /// <summary>
    /// Stretches x and y separately by the width and height ratios and keeps the beam's own z.
    /// </summary>
    public Vector3 GetScaleBeam()
    {
        return Vector3.forward * ResBeamScale.z
               + Vector3.up * ResBeamScale.y * (heightScreen / ResHeightScreen)
               + Vector3.right * ResBeamScale.x * (lengthScreen / ResLengthScreen);
    }

    // Start is called before the first frame update
    private void Start()
    {
        UpdateScales();
        screenMid = Vector3.right * Screen.width * 0.5f + Vector3.up * Screen.height * 0.5f;
        screenUp = screenMid + Vector3.up * Screen.height * 0.5f;
        screenRight = screenMid + Vector3.right * Screen.width * 0.5f;

        worldMid = Camera.main.ScreenToWorldPoint(screenMid);
        worldUp = Camera.main.ScreenToWorldPoint(screenUp);
        worldRight = Camera.main.ScreenToWorldPoint(screenRight);

        // Doubling the center-to-edge distances gives the full view size in world units.
        tempLength = 2 * Mathf.Abs(worldRight.x - worldMid.x);
        tempHeight = 2 * Mathf.Abs(worldUp.y - worldMid.y);

        // Equals 1.5 times the height: 2·1920 + (960 − 1920) = 2880; screenLength likewise gives
        // 1.5 times the width.
        screenHeight = 2 * screenUp.y + (screenMid.y - screenUp.y);
        screenLength = 2 * screenRight.x + (screenMid.x - screenRight.x);
        // Portrait or square views base mult and fontMult on height, landscape views on width.
        if (tempHeight >= tempLength)
        {
            mult = tempHeight / divider;
            fontMult = screenHeight / fontDivider;
        }
        else if (tempHeight < tempLength)
        {
            mult = tempLength / divider;
            fontMult = screenLength / fontDivider;
        }

        // For a view 5.625 by 10 world units with divider 7, mult ≈ 1.43, lengthScreen ≈
        // 10/5.625·4.8·1.43 ≈ 12.2 and heightScreen ≈ 0.5625·8.54·1.43 ≈ 6.86.
        lengthScreen = tempHeight / tempLength * 4.8f * mult;
        heightScreen = tempLength / tempHeight * 8.54f * mult;
    }

    public void Update()
    {
        // Same recompute as Start, run each frame so screen size changes reach the Get methods.
        screenMid = Vector3.right * Screen.width * 0.5f + Vector3.up * Screen.height * 0.5f;
        screenUp = screenMid + Vector3.up * Screen.height * 0.5f;
        screenRight = screenMid + Vector3.right * Screen.width * 0.5f;

        worldMid = Camera.main.ScreenToWorldPoint(screenMid);
        worldUp = Camera.main.ScreenToWorldPoint(screenUp);
        worldRight = Camera.main.ScreenToWorldPoint(screenRight);

        tempLength = 2 * Mathf.Abs(worldRight.x - worldMid.x);
        tempHeight = 2 * Mathf.Abs(worldUp.y - worldMid.y);

        screenHeight = 2 * screenUp.y + (screenMid.y - screenUp.y);
        screenLength = 2 * screenRight.x + (screenMid.x - screenRight.x);
        if (tempHeight >= tempLength)
        {
            mult = tempHeight / divider;
            fontMult = screenHeight / fontDivider;
        }
        else if (tempHeight < tempLength)
        {
            mult = tempLength / divider;
            fontMult = screenLength / fontDivider;
        }

        lengthScreen = tempHeight / tempLength * 4.8f * mult;
        heightScreen = tempLength / tempHeight * 8.54f * mult;
    }
}
