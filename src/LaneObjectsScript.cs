/*
 * Spawns aliens, coins and two-lane objects down the lanes at a pace that rises over time. A
 * progress value, timer, starts from the saved difficulty and climbs once StartFunction runs. Each
 * frame, Update derives object speed, alien shot speed, the single-lane spawn interval and the
 * weights from their Start and End pairs. StartFunction launches one spawn coroutine per lane and
 * one per adjacent lane pair. Each loop waits a random interval, picks an object by weight, and
 * instantiates it with an ObjectMoving at the current speed; StopCoroutinesPlease ends every loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaneObjectsScript : MonoBehaviour
{
    public float coinChance = 0.01f;

    public GameObject[] spawnableObjectsSingleLane;
    public GameObject[] spawnableObjectsTwoLane;

    /// <summary>
    /// Weight of spawning nothing, set each frame by Update from its Start and End values.
    /// </summary>
    [HideInInspector]
    public float nothingWeightSingle;
    public float nothingWeightSingleStart;
    public float nothingWeightSingleEnd;

    /// <summary>
    /// Per-object weights, index-aligned with spawnableObjectsSingleLane. This array must be at
    /// least as long as the object list, and the Start and End arrays at least as long as this one.
    /// </summary>
    [HideInInspector]
    public float[] spawnWeightSingle;
    public float[] spawnWeightSingleStart;
    public float[] spawnWeightSingleEnd;

    /// <summary>
    /// Interval ranges hold [min, max] in seconds, and only elements 0 and 1 are read.
    /// </summary>
    [HideInInspector]
    public float[] spawnTimeRangeSingleStart;
    public float[] spawnTimeRangeSingleEnd;
    [HideInInspector]
    public float[] spawnTimeRangeSingle;

    [HideInInspector]
    public float escalationTime;

    /// <summary>
    /// Update does not rescale the two-lane values; they are used as they stand.
    /// </summary>
    [HideInInspector]
    public float nothingWeightTwo;
    [HideInInspector]
    public float[] spawnWeightTwo;
    [HideInInspector]
    public float[] spawnTimeRangeTwo;

    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float speedStart;
    [HideInInspector]
    public float speedEnd;
    [HideInInspector]
    public float alienBulletSpeed;
    [HideInInspector]
    public float alienBulletSpeedStart;
    [HideInInspector]
    public float alienBulletSpeedEnd;

    [HideInInspector]
    public float empChance;
    [HideInInspector]
    public float empStart;
    [HideInInspector]
    public float empEnd;

    /// <summary>
    /// PlayerPrefs key whose value, 0 to 3, sets the starting progress.
    /// </summary>
    private string Difficulty = "Difficulty";

    private Lanes lanes;

    [HideInInspector]
    public float timer;

    /// <summary>
    /// Divides the escalation time and spawn intervals and multiplies speeds, so a value of 2 runs
    /// everything twice as fast.
    /// </summary>
    [HideInInspector]
    public float speedMult;

    /// <summary>
    /// Holds the timer still until StartFunction sets it.
    /// </summary>
    private bool start;

    public GameObject alienHolder;
    
    public float chanceSingle;

    private GameObject temp;
    public float overlapMult;

    private Collider[] Despawn;

    public void StopCoroutinesPlease()
    {
        StopAllCoroutines();
    }
    // Let this start the spawning coroutines.
    public void StartFunction()
    {
        start = true;

        // Difficulty 0 to 3 starts progress at 0, 1/3, 2/3 or 1; any other stored value leaves
        // timer where it was.
        switch (PlayerPrefs.GetInt(Difficulty, 0))
        {
            case 0:
                timer = 0;
                break;
            case 1:
                timer = 1f / 3f;
                break;
            case 2:
                timer = 2f / 3f;
                break;
            case 3:
                timer = 1;
                break;
        }

        // Stops earlier loops so that a repeated call does not stack spawn coroutines.
        StopAllCoroutines();

        // Lanes must be cached before the loops start, because every spawn reads lane positions
        // from it.
        lanes = FindObjectOfType<Lanes>();

        for (int i = 0; i < lanes.laneCount; i++)
        {
            StartCoroutine(SpawnLoopSingle(i));
        }

        // One two-lane loop per adjacent pair, so four lanes give three loops.
        for (int i = 0; i < lanes.laneCount - 1; i++)
        {
            StartCoroutine(SpawnLoopTwo(i));
        }

    }
    void Start()
    {
        switch (PlayerPrefs.GetInt(Difficulty, 0))
        {
            case 0:
                timer = 0;
                break;
            case 1:
                timer = 1f / 3f;
                break;
            case 2:
                timer = 2f / 3f;
                break;
            case 3:
                timer = 1;
                break;
        }

        // Parent for single-lane spawns; NewAlienHolder replaces it.
        alienHolder = new GameObject();
        start = false;

        empChance = 0;
    }
    public void NewAlienHolder()
    {

        // Destroying the holder also destroys every single-lane object parented to it.
        Destroy(alienHolder);
        alienHolder = new GameObject();
    }
    void Update()
    {
        

        if (start)
        {
            // Progress grows by speedMult / escalationTime per second. With escalationTime 60 and
            // speedMult 1, timer goes from 1/3 to 1 in 40 seconds. It keeps climbing past 1, but
            // Mathf.Lerp clamps t, so every value below then holds at its End setting.
            timer += Time.deltaTime / (escalationTime / speedMult);

            empChance = Mathf.Lerp(empStart, empEnd, timer);
        }

        // Runs even before StartFunction, so these values follow the starting difficulty from the
        // first frame.
        alienBulletSpeed = Mathf.Lerp(alienBulletSpeedStart, alienBulletSpeedEnd, timer);
        alienBulletSpeed *= speedMult;

        speed = Mathf.Lerp(speedStart, speedEnd, timer);
        speed *= speedMult;

        spawnTimeRangeSingle[0] = Mathf.Lerp(spawnTimeRangeSingleStart[0], spawnTimeRangeSingleEnd[0], timer);
        // Dividing the interval by speedMult makes spawns come more often as the multiplier grows.
        spawnTimeRangeSingle[0] /= speedMult;
        spawnTimeRangeSingle[1] = Mathf.Lerp(spawnTimeRangeSingleStart[1], spawnTimeRangeSingleEnd[1], timer);
        spawnTimeRangeSingle[1] /= speedMult;

        for (int i = 0; i < spawnWeightSingle.Length; i++)
        {
            spawnWeightSingle[i] = Mathf.Lerp(spawnWeightSingleStart[i], spawnWeightSingleEnd[i], timer);
        }


        nothingWeightSingle = Mathf.Lerp(nothingWeightSingleStart, nothingWeightSingleEnd, timer);

    }

    

    IEnumerator SpawnLoopSingle(int i)
    {
        while (true)
        {
            // The range is read again on every pass, so the wait follows the escalation.
            float spawnTime = Random.Range(spawnTimeRangeSingle[0], spawnTimeRangeSingle[1]);
            yield return new WaitForSeconds(spawnTime);
            SpawnSingle(i);
        }
    }

    IEnumerator SpawnLoopTwo(int i)
    {
        while (true)
        {
     
            float spawnTime = Random.Range(spawnTimeRangeTwo[0], spawnTimeRangeTwo[1]);
            yield return new WaitForSeconds(spawnTime);
            SpawnTwo(i);
        }
    }

    /// <summary>
    /// Picks one outcome by weighted chance: index 0 is nothing, and index k is
    /// spawnableObjectsSingleLane[k-1], each owning the band [cumu, cumu2). For example, a nothing
    /// weight of 2 and object weights 1 and 1 give a total of 4. Random.value 0.6 becomes 2.4,
    /// which falls outside [0,2) but inside [2,3), so the first object spawns.
    /// </summary>
    void SpawnSingle(int lane)
    {
        float cumu = 0;
        float cumu2 = 0;

        float totWeight = 0;
        float pickNumber = Random.value;

        for (int i = 0; i < spawnableObjectsSingleLane.Length + 1; i++)
        {
            if (i == 0)
            {
                totWeight += nothingWeightSingle;
            }
            if (i != 0)
            {
                totWeight += spawnWeightSingle[i - 1];
            }
        }


        // If every weight is 0, or Random.value returns exactly 1, no band holds the pick and
        // nothing spawns.
        pickNumber *= totWeight;

        for (int i = 0; i < spawnableObjectsSingleLane.Length + 1; i++)
        {
            if (i == 0)
            {
                cumu2 += nothingWeightSingle;
                if (pickNumber < cumu2 && pickNumber >= cumu)
                {

                    break;
                }

                cumu += nothingWeightSingle;
            }
            if (i != 0)
            {
                cumu2 += spawnWeightSingle[i - 1];
                if (pickNumber < cumu2 && pickNumber >= cumu)
                {
                    
                    InstantiateObjectSingleLane(spawnableObjectsSingleLane[i - 1], lane);

                    break;
                }

                cumu += spawnWeightSingle[i - 1];
            }

        }
    }

    /// <summary>
    /// Same weighted pick as SpawnSingle, over the two-lane list and its weights.
    /// </summary>
    void SpawnTwo(int lane)
    {

        float cumu = 0;
        float cumu2 = 0;

        float totWeight = 0;
        float pickNumber = Random.value;

        for (int i = 0; i < spawnableObjectsTwoLane.Length + 1; i++)
        {
            if (i == 0)
            {
                totWeight += nothingWeightTwo;
            }
            if (i != 0)
            {
                totWeight += spawnWeightTwo[i - 1];
            }
        }

        pickNumber *= totWeight;

        for (int i = 0; i < spawnableObjectsTwoLane.Length + 1; i++)
        {
            if (i == 0)
            {
                cumu2 += nothingWeightTwo;
                if (pickNumber < cumu2 && pickNumber >= cumu)
                {
                    break;
                }

                cumu += nothingWeightTwo;
            }
            if (i != 0)
            {
                cumu2 += spawnWeightTwo[i - 1];
                if (pickNumber < cumu2 && pickNumber >= cumu)
                {
                    
                    InstantiateObjectTwoLane(spawnableObjectsTwoLane[i - 1], lane);
                    break;
                }

                cumu += spawnWeightTwo[i - 1];
            }
        }
    }

    void InstantiateObjectSingleLane(GameObject spawnObject, int lane)
    {
        temp = Instantiate(spawnObject, lanes.arrLaneXPos[lane] * Vector3.right + lanes.worldTopMod * Vector3.up, Quaternion.identity);
        try
        {
            temp.transform.SetParent(alienHolder.transform);
        }
        catch
        {
            Destroy(temp);
        }

        // The current speed is copied in now, so a spawned object keeps the speed that held at
        // spawn time.
        temp.AddComponent<ObjectMoving>().speed = speed;
        temp.SetActive(true);

        // Scale is chosen by matching the instance's name to the names stored on Lanes.
        if (temp.name == lanes.littleName)
            temp.transform.localScale = lanes.scrProp.GetScale(lanes.scrProp.ResLittleScale);

        if (temp.name == lanes.middleName)
            temp.transform.localScale = lanes.scrProp.GetScale(lanes.scrProp.ResMiddleScale);

        if(temp.name == lanes.strongName)
            temp.transform.localScale = lanes.scrProp.GetScale(lanes.scrProp.ResStrongScale);

        if (temp.name == lanes.coinName)
            temp.transform.localScale = lanes.scrProp.GetScale(lanes.scrProp.ResCoinScale);
    }

    void InstantiateObjectTwoLane(GameObject spawnObject, int lane)
    {
        temp = Instantiate(spawnObject, lanes.arrLaneMegaXPos[lane] * Vector3.right + lanes.worldTopModTwoLanes * Vector3.up, Quaternion.identity);
        try
        {
            // Two-lane objects go under lanes.holder rather than alienHolder, so NewAlienHolder
            // leaves them in place.
            temp.transform.SetParent(lanes.holder.transform);
        }
        catch
        {
            Destroy(temp);
        }

        
        temp.AddComponent<ObjectMoving>().speed = speed;

        // Clears room for the wide object: each collider within overlapMult times the mega scale,
        // on any layer, has its object destroyed unless it has the new object's name and exact
        // position.
        Despawn = Physics.OverlapSphere(temp.transform.position, overlapMult * lanes.scrProp.GetScale(lanes.scrProp.ResMegaScale).x);

        for(int i = 0; i < Despawn.Length; i++)
        {
            if (Despawn[i].name != temp.name || Despawn[i].transform.position != temp.transform.position)
            {
                Destroy(Despawn[i].gameObject);
            }
        }

        temp.SetActive(true);

        
        // Only objects named as mega get the wide scale.
        if (temp.name == lanes.megaName)
            temp.transform.localScale = lanes.scrProp.GetScaleWide(lanes.scrProp.ResMegaScale);
    }
}
