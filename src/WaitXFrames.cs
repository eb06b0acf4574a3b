using UnityEngine;

/// <summary>
/// Deactivates its object after framesToWait Update calls, letting other scripts see it active for
/// those first frames.
/// </summary>
public class WaitXFrames : MonoBehaviour
{
    public int framesToWait = 2;
    private int frames;
    private bool done;
    // Start is called before the first frame update
    void Start()
    {
        done = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (done) { return; }
        if (frames < framesToWait)
        {
            frames++;
        }
        // A framesToWait of 0 or less hides the object on the first Update. Once inactive, Update
        // stops running anyway.
        if(frames >= framesToWait)
        {
            gameObject.SetActive(false);
            done = true;
        }
    }
}
