using UnityEngine;

/// <summary>
/// Snaps this object's position to thing every frame.
/// </summary>
public class followpoint : MonoBehaviour
{
    public GameObject thing;

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = thing.transform.position;
    }
}
