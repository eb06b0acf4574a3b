/*
 * Fires one bullet from each lane whose fire flag is set and builds each bullet object in code
 * with its sprite, Bullet behaviour and collider. SetIndex and ResetIndex toggle the flags, and
 * LaunchBullet does nothing while i is -1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class BulletSpawn : MonoBehaviour
{
    [HideInInspector]
    public int i;
    public Lanes lanes;

    private GameObject bulletObject;

    /// <summary>
    /// One flag per lane, so lane indices passed to SetIndex or ResetIndex must be 0 to 3.
    /// </summary>
    private bool[] lanesFiring = new bool[4];

    private Button button;

    private Vector3 tempScale;

    public void ResetIndex(int lane)
    {
        lanesFiring[lane] = false;
    }
    public void SetIndex(int lane)
    {
        lanesFiring[lane] = true;
    }

    public void LaunchBullet()
    {
        if (i == -1)
            return;
        for (int j = 0; j < 4; j++)
        { 

            if (lanesFiring[j] == true)
            {

                bulletObject = new GameObject();
                bulletObject.AddComponent<SpriteRenderer>().sprite = lanes.bulletSprite;
                bulletObject.transform.SetParent(lanes.holder.transform);
                bulletObject.transform.position = Vector3.right * lanes.arrLaneXPos[j] + Vector3.up * lanes.worldBottom;
                bulletObject.AddComponent<Bullet>().lanes = lanes;

                tempScale = lanes.scrProp.GetScale(lanes.scrProp.ResCannonBallScale);

                // The radius is divided by the x scale applied below, so with a uniform scale its
                // world radius comes out at 1 unit.
                bulletObject.AddComponent<SphereCollider>().radius = 1 / tempScale.x;

                tempScale.z = 1;

                bulletObject.transform.localScale = tempScale;

                // Each bullet fired also plays its turret's fire and starts its own fire sound.
                lanes.turrets[j].Fire();

                StartCoroutine(lanes.mainAudio.Fire());
            }
        }
    }
}
