using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows score and coins, keeps the saved coin count and high score in PlayerPrefs, and fades a
/// coin indicator.
/// </summary>
public class ScoreTracker : MonoBehaviour {
	public Text text;
	public GameData gameData;
	public Text mktCoins;
	public Text HighScore;
	public Text Score;
	public Text CoinText;
	public Text planetsCoinText;
	public GameObject endUI;
	public AnimationCurve curve;
	public Image coinFade;
	public Text textFade;
	string coinPP;
	int hsPP;
	[HideInInspector]
	public string stringHS = "High Score";
	[HideInInspector]
	public string stringCoin = "Coins";
	string highScoreLabel = "High Score: ";
	string scoreLabel = "Score: ";
	public float fadeTime = 2;
	void Start () 
	{
		gameData.points = 0;
		// These reads discard their results and change nothing.
		PlayerPrefs.GetInt(stringCoin, 0);
		PlayerPrefs.GetInt(stringHS, 0);
		coinFade.color = Color.clear;
		textFade.color = Color.clear;
	}
	public void AddCoin(GameObject coinObj)
	{
		PlayerPrefs.SetInt(stringCoin, PlayerPrefs.GetInt(stringCoin)+1);
		gameData.sessionPoints++;
		Destroy(coinObj);
		// A new coin restarts the fade from full brightness instead of stacking fades.
		StopAllCoroutines();
		StartCoroutine(FadeCoinThing());
		
	}
	IEnumerator FadeCoinThing()
	{
		// Waiting for the end of the frame lets the fade start after this frame's colour updates.
		yield return new WaitForEndOfFrame();
		float timer = 0;
		coinFade.color = Color.white;
		textFade.color = Color.yellow;
		while (timer < fadeTime)
		{
			timer += Time.deltaTime;
			coinFade.color = Color.Lerp(Color.white, Color.clear, curve.Evaluate(timer / fadeTime));
			textFade.color = Color.Lerp(Color.yellow, Color.clear, curve.Evaluate(timer / fadeTime));
			yield return null;
		}
		coinFade.color = Color.clear;
		textFade.color = Color.clear;
		yield return null;
	}
	void Update()
	{
		coinPP = PlayerPrefs.GetInt(stringCoin).ToString(); // returns the current amount of coins
		hsPP = PlayerPrefs.GetInt(stringHS); // returns the high score int
		// The high score is saved as soon as the live score passes it, not only at game over.
		if (gameData.points > hsPP){PlayerPrefs.SetInt(stringHS, gameData.points); // if the current score is higher than 
																					// the HS, then the HS is updated
		}
		mktCoins.text = coinPP; // Post coins to the market UI
		CoinText.text = gameData.sessionPoints.ToString(); // Post coins to the session coin UI
		planetsCoinText.text = coinPP; // Post coins to the UI that pops up when you go to the planet screen
		text.text = gameData.points.ToString(); // Post points to the in-game UI

		if (endUI.activeSelf)//Post points to the Game Over screen if it's active
		{
			HighScore.text = highScoreLabel + hsPP.ToString();
			Score.text = scoreLabel + gameData.points.ToString();
		}
	}
}
