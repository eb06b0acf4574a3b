/*
 * Turns a mouse press and release into a click on a collider in UILayers. The press records what
 * is under the cursor. While the button is held, the interaction stays armed only as long as the
 * ray keeps hitting something. On release, the object's UIObject.Interacted runs only if the
 * released-over object is the same transform as the last hit recorded while the button was held.
 */
using UnityEngine;

public class InteractUI : MonoBehaviour
{
    Vector3 raycastPoint;
    Ray ray;
    bool stayedOn;
    RaycastHit hit;
    RaycastHit onHit;
    public LayerMask UILayers;

    public UIFunctions uiFcns;

    void Start()
    {
        uiFcns = GetComponent<UIFunctions>();
        ray = new Ray();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            raycastPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            ray.origin = raycastPoint;
            ray.direction = Vector3.forward;
            Physics.Raycast(ray, out onHit, Mathf.Infinity, UILayers);

            stayedOn = true;
        }
        if (Input.GetMouseButton(0) && stayedOn)
        {
            raycastPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            ray.origin = raycastPoint;
            ray.direction = Vector3.forward;
            // onHit is refreshed every held frame, so the release compares against the object
            // under the cursor on the previous frame.
            stayedOn = (Physics.Raycast(ray, out onHit, Mathf.Infinity, UILayers));
        }
        if (Input.GetMouseButtonUp(0) && stayedOn)
        {
            raycastPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            ray.origin = raycastPoint;
            ray.direction = Vector3.forward;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, UILayers))
            {
                Debug.Log("hit! " + Time.time);

                if (onHit.transform == hit.transform)
                {
                    hit.transform.gameObject.GetComponent<UIObject>().Interacted(uiFcns);
                }
            }
        }
        // This reset comes after the release check. A release frame still fires once before
        // stayedOn is cleared.
        if (!Input.GetMouseButton(0))
        {
            stayedOn = false;
        }
    }
}
