using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only looks up the lane script and slider; nothing here reads the slider yet.
/// </summary>
public class SetDifficulty : MonoBehaviour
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
}
