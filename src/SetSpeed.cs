/*
 * Reads the attached slider every frame, truncates it to a whole step and writes a speed
 * multiplier into the scene's LaneObjectsScript. Step 2 is the neutral 1.0, and each step either
 * side moves it by 0.3 to 0.35.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSpeed : MonoBehaviour
{
    LaneObjectsScript lanes;
    Slider slider;
    int value;
    // Start is called before the first frame update
    void Start()
    {
        lanes = FindObjectOfType<LaneObjectsScript>();
        slider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        value = (int)slider.value;
        // A value of 3.9 truncates to 3, giving 1.3; steps outside 0 to 4 leave speedMult
        // unchanged.
        switch (value)
        {
            case 0:
                lanes.speedMult = .35f;
                break;
            case 1:
                lanes.speedMult = .7f;
                break;
            case 2:
                lanes.speedMult = 1f;
                break;
            case 3:
                lanes.speedMult = 1.3f;
                break;
            case 4:
                lanes.speedMult = 1.65f;
                break;
        }
    }
}
