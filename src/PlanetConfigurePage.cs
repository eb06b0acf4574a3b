/*
 * Pages through GameObjects one at a time: a click hides the current page, moves a shared index
 * one step within the array's bounds and shows the page at the new index, and each frame the arrow
 * buttons are toggled so neither points past an end.
 */
using UnityEngine;

public class PlanetConfigurePage : MonoBehaviour
{
    public GameObject[] pages;
    /// <summary>
    /// Static, so all instances share one index and bounds; the last Start to run sets them.
    /// </summary>
    private static int lower;
    private static int upper;
    private static int index;
    public GameObject left;
    public GameObject right;

    // Start is called before the first frame update
    private void Start()
    {
        lower = 0;
        upper = pages.Length - 1;
        index = lower;
    }

    public void ClickLeft()
    {
        pages[index].SetActive(false);
        // At the first page the index stays put, so the same page is hidden and shown again.
        Left();
        pages[index].SetActive(true);
    }

    public void ClickRight()
    {
        pages[index].SetActive(false);
        Right();
        pages[index].SetActive(true);
    }

    private static void Left()
    {
        if (index > lower)
        {
            index -= 1;
        }
    }

    private static void Right()
    {
        if (index < upper)
        {
            index += 1;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (index == lower)
        {
            if (left.activeSelf)
            {
                left.SetActive(false);
            }

            if (!right.activeSelf)
            {
                right.SetActive(true);
            }
        }
        else if (index == upper)
        {
            if (!left.activeSelf)
            {
                left.SetActive(true);
            }

            if (right.activeSelf)
            {
                right.SetActive(false);
            }
        }
        else
        {
            if (!left.activeSelf)
            {
                left.SetActive(true);
            }

            if (!right.activeSelf)
            {
                right.SetActive(true);
            }
        }
    }
}
