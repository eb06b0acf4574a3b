/*
 * Runs a timed intro card. A black image covers the screen and then fades out, and once the full
 * wait has passed both BandaidFix objects get Ready and this object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TitleScreen : MonoBehaviour
{
    private ScreenProportions scrprop;
    private float timer;
    private Vector3 scale;
    public float waitTime = 3;
    private bool done;
    public Color imageColor;
    public Color textColor;
    public int textFont;
    public Image image;
    public Text text;
    public float maxScale;
    public GameObject menu;
    public BandaidFix bandaidFix;
    public BandaidFix bandaidFix1;
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        image.gameObject.SetActive(true);
        menu.SetActive(true);
        scrprop = FindObjectOfType<ScreenProportions>();
        timer = 0;
        image.color = Color.black;
        text.color = Color.clear;
        text.fontSize = scrprop.GetFontSize(textFont);
        done = false;
    }

    // Update is called once per frame
    void Update()
    {
        text.fontSize = scrprop.GetFontSize(textFont);
        // The timer reaches 1 after waitTime seconds. With waitTime 3, the fade starts at 0.9 s
        // and is fully clear at 1.5 s (timer 0.5, since Lerp clamps). The object is destroyed at 3
        // s.
        timer += (Time.deltaTime) / waitTime;
        if(timer >= 0.3f)
        {
            image.color = Color.Lerp(Color.black, Color.clear, (timer-0.3f) / (0.2f));
        }
        if(timer >= 1f) {
            image.color = Color.clear;
            bandaidFix.Ready();
            bandaidFix1.Ready();
            Destroy(this.gameObject);}
    }
}
