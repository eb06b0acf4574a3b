/*
 * Holds an alien's hit limit and the hits it has taken, which Bullet counts up.
 */
using UnityEngine;

public class AlienHealth : MonoBehaviour
{
    public int life;
    public int hurt;

    void Start()
    {
        hurt = 0;
    }
}
