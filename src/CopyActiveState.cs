using UnityEngine;

/// <summary>
/// Keeps thisObject's active state equal to mirrorObject's, checked every frame.
/// </summary>
public class CopyActiveState : MonoBehaviour
{
    public GameObject thisObject;
    public GameObject mirrorObject;

    // Update is called once per frame
    void Update()
    {
        if(thisObject.activeSelf != mirrorObject.activeSelf)
            thisObject.SetActive(mirrorObject.activeSelf);
    }
}
