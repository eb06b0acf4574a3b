/*
 * Moves a falling lane object down each frame at `speed` and decides what happens when it is hit,
 * passes the beam line or leaves the bottom of the screen. Start picks the sprite whose color
 * gates movement, randomly marks some objects as `emp` with a blue tint, and starts shooting
 * coroutines for the strong and mega types. Update sends `emp` objects that cross the beam line
 * into Beam, which scores a point and destroys them. Other non-coin objects reaching `worldBottom`
 * report PlayerDead(true). FlashPublic and Execute handle hits: an `emp` object reports
 * PlayerDead(false), while others flash red and, on a kill, are destroyed after 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectMoving : MonoBehaviour
{
	public float speed;
	/// <summary>
	/// Shared scene object that supplies the type names, world bounds, prefabs, audio and score
	/// data used throughout.
	/// </summary>
	Lanes lanes;
	[HideInInspector]
	public bool emp;
	/// <summary>
	/// Update stops moving the object while this renderer is red, so the red flash and the beam
	/// also freeze the object in place.
	/// </summary>
	SpriteRenderer sprend;
	UIFunctions uifcns;
	LaneObjectsScript lObj;
	Vector3 tempScale;
	void Start()
	{
		lanes = FindObjectOfType<Lanes>();
		uifcns = FindObjectOfType<UIFunctions>();
		// Coins tint their own renderer, while every other type tints its last child.
		if (transform.name != lanes.coinName){sprend = transform.GetChild(transform.childCount-1).GetComponent<SpriteRenderer>();}
		if (transform.name == lanes.coinName){sprend = transform.GetComponent<SpriteRenderer>();}
		emp = false;
		// `Random.value` lies in [0,1], so an `empChance` of 0.1 marks about one object in ten;
		// only objects named `littleName` are eligible.
		if (Random.value < lanes.GetComponent<LaneObjectsScript>().empChance && transform.name == lanes.littleName)
		{
			emp = true;
			transform.GetChild(transform.childCount-1).GetComponent<SpriteRenderer>().color = Color.blue;
			transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.blue;
			if (transform.name == lanes.middleName || transform.name == lanes.strongName)
			{transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.blue;}
			if (transform.name == lanes.strongName)
			{transform.GetChild(2).GetComponent<SpriteRenderer>().color = Color.blue;}
			if (transform.name == lanes.megaName)
			{
				transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.blue;
				transform.GetChild(2).GetComponent<SpriteRenderer>().color = Color.blue;
				transform.GetChild(3).GetComponent<SpriteRenderer>().color = Color.blue;
			}
		}
		// The strong type fires from its own transform, and the mega type fires from two named
		// children, each with its own coroutine.
		if (transform.name == lanes.strongName){StartCoroutine(AlienBulletSpawnIEnum(transform));}
		if (transform.name == lanes.megaName)
		{StartCoroutine(AlienBulletSpawnIEnum(transform.Find(lanes.megaLeft).transform));
			StartCoroutine(AlienBulletSpawnIEnum(transform.Find(lanes.megaRight).transform));}
	}

	/// <summary>
	/// Fires only while `t` is inside a height band: above the beam line plus `AboveBeamOffset`,
	/// and below `worldTopNoMod`. With bottom -5, top 5, percent 0.2 and offset 1, the lower bound
	/// is 1+0.2*10-5 = -2.
	/// </summary>
	IEnumerator AlienBulletSpawnIEnum(Transform t)
    {
		// Set to true after the first shot and never cleared, so each transform fires at most
		// once; after that the loop just yields every frame.
		bool hasShot = false;
		while(true)
		{
			bool check = 
				t.position.y > lanes.AboveBeamOffset +	 
				lanes.BeamYPercentPowerOff * (lanes.worldTopNoMod - lanes.worldBottom) + lanes.worldBottom
			&& t.position.y < lanes.worldTopNoMod;
			if (check && !hasShot)
				{	
					GameObject AlienBulletObject = Instantiate(lanes.AlienBullet);
					// `Vector3.forward` shifts the bullet one unit along z from the shooter.
					AlienBulletObject.transform.position =
						t.position + Vector3.forward + Vector3.up * lanes.alienBulletYOffset;
					tempScale = lanes.scrProp.GetScale(lanes.scrProp.ResAlienBulletScale);
					// The z scale is set to 1 whatever GetScale returns.
					tempScale.z = 1;
					AlienBulletObject.transform.localScale = tempScale;
					AlienBulletObject.AddComponent<AlienBulletSpawn>().lanes = lanes;
					// If parenting under `alienHolder` throws, the bullet is destroyed, but
					// `hasShot` is still set.
					try
					{
						AlienBulletObject.transform.SetParent(lanes.GetComponent<LaneObjectsScript>().alienHolder.transform);	
					}
					catch
					{
						Destroy(AlienBulletObject);
					}
					hasShot = true;
					yield return new WaitForSeconds(GetNewTime());
				}
			if (!check)
			{yield return null;}
			if (hasShot)
			{yield return null;}
		}
    }

	float GetNewTime()
    {
		// The float overload of Random.Range includes both bounds, and `AlienBulletSpawnTime`
		// needs at least two entries.
		return Random.Range(lanes.AlienBulletSpawnTime[0], lanes.AlienBulletSpawnTime[1]);
    }

	/// <summary>
	/// Removes only this object's own renderer and collider; the GameObject and its children
	/// remain.
	/// </summary>
	public void DestroyAllElse()
    {
		Destroy(GetComponent<SpriteRenderer>());
		Destroy(GetComponent<SphereCollider>());
    }
	/// <summary>
	/// An `emp` object reports PlayerDead(false) before it is destroyed.
	/// </summary>
	public void Execute()
	{
		if (emp)
		{Debug.Log("Execute");FindObjectOfType<UIFunctions>().PlayerDead(false);}
		Destroy(gameObject);
	}
	/// <summary>
	/// `kill` becomes `stayRed` in RedFlash; `emp` objects never flash and report a death instead.
	/// </summary>
	public void FlashPublic(GameObject thisObject, bool kill, bool powerup)
	{
		if (!emp){StartCoroutine(RedFlash(thisObject, kill, powerup));}
		if (emp){Debug.Log("FlashPublic");FindObjectOfType<UIFunctions>().PlayerDead(false);}
	}
	/// <summary>
	/// A powerup hit disables the collider and clears every child except the last, adding one point
	/// per cleared child, so three children give 2 points. A kill stays red and calls Execute after
	/// 0.1 s; a plain hit restores the colors after 0.1 s.
	/// </summary>
	IEnumerator RedFlash(GameObject thisObject, bool stayRed, bool powerup)
	{
		if (!powerup)
		{
			thisObject.transform.GetChild(transform.childCount-1).GetComponent<SpriteRenderer>().color = Color.red;
			thisObject.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			if (transform.name == lanes.middleName || transform.name == lanes.strongName)
			{thisObject.transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.red;}
			if (transform.name == lanes.strongName)
			{thisObject.transform.GetChild(2).GetComponent<SpriteRenderer>().color = Color.red;}
			if (transform.name == lanes.megaName)
			{
				transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.red;
				transform.GetChild(2).GetComponent<SpriteRenderer>().color = Color.red;
				transform.GetChild(3).GetComponent<SpriteRenderer>().color = Color.red;
			}
		}
		if (powerup)
		{
			thisObject.GetComponent<SphereCollider>().enabled = false;
			thisObject.transform.GetChild(transform.childCount-1).GetComponent<SpriteRenderer>().color = Color.red;
			for (int a = 0; a<thisObject.transform.childCount-1; a++)
			{
				transform.GetChild(a).GetComponent<SpriteRenderer>().color = Color.clear;
				lanes.gameData.points++;
			}
		}
		if (stayRed)
		{
			thisObject.GetComponent<SphereCollider>().enabled = false;
			lanes.mainAudio.StartCoroutine(lanes.mainAudio.DestroyShip());
		}
		yield return new WaitForSeconds(0.1f);
		if (stayRed)
		{
			Execute();
		}
		if (!stayRed && !powerup)
		{
			// Restoring the last child to white lets Update resume the object's movement.
			thisObject.transform.GetChild(transform.childCount-1).GetComponent<SpriteRenderer>().color = Color.white;
			if (transform.name != lanes.megaName)
			{
				thisObject.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
				if (transform.name == lanes.middleName || transform.name == lanes.strongName)
				{thisObject.transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.white;}
				if (transform.name == lanes.strongName)
				{thisObject.transform.GetChild(2).GetComponent<SpriteRenderer>().color = Color.white;}
			}
			if (transform.name == lanes.megaName)
			{
				// Mega children are restored to a fixed color rather than to white.
				transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(.7372549f,.20392157f,.19215687f);
				transform.GetChild(1).GetComponent<SpriteRenderer>().color = 
					new Color(.7372549f,.20392157f,.19215687f);
				transform.GetChild(2).GetComponent<SpriteRenderer>().color = 
					new Color(.7372549f,.20392157f,.19215687f);
				transform.GetChild(3).GetComponent<SpriteRenderer>().color = 
					new Color(.7372549f,.20392157f,.19215687f);
			}
		}
	}
	/// <summary>
	/// Creates a temporary AudioSource, plays `beamClip` and destroys the source once playback
	/// ends.
	/// </summary>
	IEnumerator BeamAudio()
	{
		AudioSource source = new GameObject().AddComponent<AudioSource>();
		source.clip = lanes.beamClip;
		source.Play();
		while(source.isPlaying){yield return null;}
		Destroy(source.gameObject);
		yield return null;
	}
	/// <summary>
	/// Shows the beam for 0.1 s and tints the object red. Any exception thrown while tinting is
	/// swallowed, so the beam is still hidden and the point still awarded.
	/// </summary>
	IEnumerator Beam()
	{
		lanes.beamObject.SetActive(true);
		try
		{
		transform.GetChild(transform.childCount-1).GetComponent<SpriteRenderer>().color = Color.red;
		transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			if (transform.name == lanes.middleName)
			{transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.red;}
			// The sound runs on `mainAudio`, so it keeps playing after this object is destroyed
			// below.
			lanes.mainAudio.StartCoroutine(BeamAudio());
		}catch{}
		
		yield return new WaitForSeconds(0.1f);
		lanes.beamObject.SetActive(false);
		lanes.gameData.points++;
		Destroy(gameObject);
	}
	/// <summary>
	/// Ensures Beam starts only once per object.
	/// </summary>
	bool triggered;
	void Update()
	{
		if (sprend.color!= Color.red)
		{transform.position = transform.position + Vector3.down * speed * Time.deltaTime;}
		try
		{
		// The beam line is a fraction of the span above `worldBottom`; with bottom -5, top 5 and
		// percent 0.3 it sits at -2. Any exception here destroys the object.
		if (transform.position.y < (lanes.PowerUp_HighBeam ? lanes.beamYPercentPowerUp : lanes.BeamYPercentPowerOff) 
			* (lanes.worldTopNoMod - lanes.worldBottom) + lanes.worldBottom 
				&& !uifcns.EndGameUI.activeSelf && !uifcns.continueUI.activeSelf && !uifcns.ReadyUI.activeSelf 
					&& emp && !triggered)
		{StartCoroutine(Beam());triggered = true;}
		}
		catch{Destroy(gameObject);}
		// This runs every frame while the condition holds, until the check below destroys the
		// object.
		if (transform.position.y < lanes.worldBottom 
		&& !uifcns.EndGameUI.activeSelf && !uifcns.continueUI.activeSelf && !uifcns.ReadyUI.activeSelf 
		&& !emp && transform.name != lanes.coinName)
		{FindObjectOfType<UIFunctions>().PlayerDead(true);}
		// Objects are removed once they are 20% of the span below the bottom, which is 2 units for
		// a span of 10.
		if (transform.position.y < lanes.worldBottom - 0.2f * (lanes.worldTopNoMod - lanes.worldBottom))
		{Destroy(gameObject);}
	}
}
