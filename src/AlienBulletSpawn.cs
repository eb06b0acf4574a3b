/*
 * Moves an alien's shot down its lane and ends the run if the shot passes the bottom. Player
 * bullets can destroy it with a short red flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienBulletSpawn : MonoBehaviour
{

    public Lanes lanes;

    private SpriteRenderer sprend;
    private UIFunctions uifcns;


    public float speed;

    private bool doneOnce;

    void Start()
    {
        uifcns = FindObjectOfType<UIFunctions>();
        sprend = GetComponent<SpriteRenderer>();
        // Speed is read once, so each shot keeps the speed that held when it appeared.
        speed = lanes.GetComponent<LaneObjectsScript>().alienBulletSpeed;
    }

    void Update()
    {
        // A red sprite means Hit has run, so the shot stops moving while it flashes.
        if (sprend.color != Color.red)
            this.transform.position -= Vector3.up * Time.deltaTime * speed;


        // Only counts while the game runs at near-normal speed and neither the end screen nor the
        // continue screen is open; otherwise the shot stays below the bottom and is rechecked
        // every frame.
        if (this.transform.position.y < lanes.worldBottom && Time.timeScale >= 0.5f)
            if (!uifcns.EndGameUI.activeSelf && !uifcns.continueUI.activeSelf)
            {
                Debug.Log("Bullet Alien");
                FindObjectOfType<UIFunctions>().PlayerDead(false);
                Destroy(gameObject);
            }
    }

    public void Hit()
    {
        // doneOnce stops repeated hits from starting a second flash and a second Destroy.
        if(!doneOnce)
            StartCoroutine(RedFlash());

        doneOnce = true;
    }
    

    IEnumerator RedFlash()
    {
        GetComponent<SpriteRenderer>().color = Color.red;

        yield return new WaitForSeconds(.05f);
        
        Destroy(gameObject);
    }
}
