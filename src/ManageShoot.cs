/*
 * Drives one turret's animator and sets up its sounds. The Lanes holder gets a separate cannon
 * AudioSource, and the turret gets a phaser source. Fire sets the animator triggers, and FireSound
 * plays the cannon with its volume shaped by cannonCurve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManageShoot : MonoBehaviour
{
    Animator anim;
    Lanes lanes;
    public SpriteRenderer sprend;

    int index;
    int shootHash = Animator.StringToHash("Shoot");
    int breakHash = Animator.StringToHash("Break");
    private int idleHash = Animator.StringToHash("Base Layer.Idle");

    AudioSource sourcePhazer;
    AudioSource sourceCannon;
    AnimatorStateInfo stateInfo;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        lanes = FindObjectOfType<Lanes>();

        // The GameObject's name must be an integer string, since int.Parse throws otherwise.
        index = int.Parse(gameObject.name);

        // The cannon source lives on a new object under lanes.holder, while the phaser source is
        // added to this turret itself.
        sourceCannon = new GameObject().AddComponent<AudioSource>();
        sourceCannon.transform.parent = lanes.holder.transform;
        sourceCannon.playOnAwake = false;
        sourceCannon.clip = lanes.clipCannon;
        sourceCannon.volume = 0.5f;

        sourcePhazer = gameObject.AddComponent<AudioSource>();
        sourcePhazer.playOnAwake = false;
        sourcePhazer.clip = lanes.clipPhazer;
        sourcePhazer.volume = 0.3f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Fire()
    {
        // Break is set before Shoot. Both triggers stay pending until the animator consumes them.
        anim.SetTrigger(breakHash);
        anim.SetTrigger(shootHash);
    }

    IEnumerator FireSound()
    {
        sourceCannon.Play();
        while(sourceCannon.isPlaying)
        {
            // Volume is 0.5 scaled by cannonCurve at the playback fraction. At a point where the
            // curve gives 0.4, the volume is 0.2.
            sourceCannon.volume = 0.5f * lanes.cannonCurve.Evaluate(sourceCannon.time/sourceCannon.clip.length);
            yield return null;
        }
        yield return null;
    }
}
