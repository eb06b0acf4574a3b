/*
 * Plays UI clicks on the attached AudioSource and fades out the intro theme. It also spawns
 * short-lived copies of the fire and ship-destroy sources so that overlapping sounds can play. The
 * coroutines only run when a caller passes them to StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainAudio : MonoBehaviour
{
    AudioSource source;
    public AudioSource introTheme;
    
    public AudioSource fireSource;
    public AudioSource destroyShipSource;

    Lanes lanes;

    bool tapered;
    public float fallOffTime = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        lanes = FindObjectOfType<Lanes>();
        source = GetComponent<AudioSource>();

        tapered = false;
    }

    public void PlayClick()
    {
        source.Play();
    }

    /// <summary>
    /// Lowers introTheme from 0.429 to 0 over fallOffTime seconds, one step per frame. With 0.5 s
    /// at 60 fps, that takes about 30 frames. tapered makes any later call a no-op.
    /// </summary>
    public IEnumerator TaperOff()
    {
        if(!tapered)
        {
            float timer = 0;
            while (timer < 1)
            {
                timer += Time.deltaTime / (fallOffTime);
                introTheme.volume = Mathf.Lerp(0.429f, 0, timer);
                yield return null;
            }
            if (timer >= 1)
            {
                introTheme.volume = 0;
                tapered = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Clones fireSource under the Lanes holder and copies its volume and pitch. While the clip
    /// plays, the volume follows cannonCurve at the playback fraction. The clone is destroyed when
    /// playback ends. The local source here hides the click source field.
    /// </summary>
    public IEnumerator Fire()
    {
        bool done = false;
        AudioSource source = Instantiate(fireSource.gameObject).GetComponent<AudioSource>();
        source.transform.parent = FindObjectOfType<Lanes>().holder.transform;
        source.volume = fireSource.volume;
        source.pitch = fireSource.pitch;

        source.Play();
        while(!done)
        {
            while(source.isPlaying)
            {
                source.volume = fireSource.volume * lanes.cannonCurve.Evaluate(source.time/source.clip.length);
                yield return null;
            }
            if(!source.isPlaying)
            {
                Destroy(source.gameObject);
                done = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Same clone-and-destroy pattern as Fire, without the volume curve.
    /// </summary>
    public IEnumerator DestroyShip()
    {
        bool done = false;
        AudioSource source = Instantiate(destroyShipSource.gameObject).GetComponent<AudioSource>();
        source.transform.parent = FindObjectOfType<Lanes>().holder.transform;
        source.volume = destroyShipSource.volume;
        source.pitch = destroyShipSource.pitch;

        source.Play();
        while(!done)
        {
            if(!source.isPlaying)
            {
                Destroy(source.gameObject);
                done = true;
            }
            yield return null;
        }
    }
}
