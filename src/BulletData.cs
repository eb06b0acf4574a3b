/*
 * Asset holding the bullets' upward speed and hit layers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BulletData", menuName = "valdavio/Data/Bullet")]
public class BulletData : ScriptableObject
{
    public float speed;
    public LayerMask mask;
}
