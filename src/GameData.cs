/*
 * Shared asset holding bullet settings and the point totals that Bullet adds to.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New GameData", menuName = "valdavio/Data/Game")]
public class GameData : ScriptableObject
{
    public BulletData bulletData;
    public float top;
    public int points;
    public int sessionPoints;
}
