/*
 * Once StartIt is called, plays this object's AudioSource with looping turned off, then destroys
 * the object when playback stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SourceDestroy : MonoBehaviour {
	public void StartIt()
	{
		StartCoroutine(PlayThenDestroy());
	}
	IEnumerator PlayThenDestroy()
	{
		AudioSource source = GetComponent<AudioSource>();
		source.Play();
		source.loop = false;
		while (true)
		{
			if (!source.isPlaying)
			{Destroy(gameObject);}
			yield return null;
		}
	}
}
