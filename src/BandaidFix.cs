/*
 * Turns the attached BoxCollider off and back on when Ready is called.
 */
using UnityEngine;

public class BandaidFix : MonoBehaviour
{
    public void Ready()
    {
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<BoxCollider>().enabled = true;
    }
}
