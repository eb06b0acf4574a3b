/*
 * Runs a countdown after Triggered is called, drawing the remaining fraction into image and text.
 * When the countdown reaches zero it calls UIFunctions.OuttaTime once and stops. While
 * untriggered, the countdown is held at full timerTime, so each trigger starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
public class ContinueTimer : MonoBehaviour
{
    UIFunctions uifcns;

    public float timerTime = 3.0f;
    public Image image;
    public Text text;
     
    float remainingTime;
    
    bool triggered;
    void Start()
    {
        uifcns = FindObjectOfType<UIFunctions>();

        remainingTime = 0;

        triggered = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(!triggered)
        {
            remainingTime = timerTime;
        }
        if(triggered)
        {
            remainingTime -= Time.deltaTime;
            image.fillAmount = Mathf.Clamp01(remainingTime / timerTime);
            // Shows seconds left, rebuilt from the clamped fill. For example, with timerTime 3 and
            // 1.2 seconds remaining, the fill is 0.4 and the text is "1.20".
            text.text = string.Format("{0:0.00}", image.fillAmount * timerTime);

            if (remainingTime <= 0)
            {
                uifcns.OuttaTime();
                triggered = false;
            }
        }
    }
    public void Triggered()
    {
        triggered = true;
    }

    public void UnTriggered()
    {
        triggered = false;
    }
}
