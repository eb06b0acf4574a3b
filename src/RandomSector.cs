using UnityEngine;
using UnityEngine.UI;

public class RandomSector : MonoBehaviour 
{
	public Text text;

	string SectorPrimaryNames = "Alpha,Beta,Gamma,Delta,Epsilon,Zeta,Omicron,Sigma,Theta,Omega,Thor,Odin,Freya,Apollo,Hermes,Zeus,Hera,Orion,Ursa,Aurora";
	string numbers = "0123456789";
	string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	public void NewSector()
	{
		// Any of the 20 names; the upper bound of Random.Range for ints is exclusive.
		int a = Random.Range(0,20);
		int b = Random.Range(0,numbers.Length);
		int e = Random.Range(0,numbers.Length);
		int g = Random.Range(0,numbers.Length);
		int i = Random.Range(0,alphabet.Length);
		// Builds text such as "Sector\nSigma K-042\n\n<planet>\nWorld", and a GeneratePlanet must
		// exist in the scene.
		text.text = "Sector\n" + 
			SectorPrimaryNames.Split(new char[1]{','})[a] + 
			" " +
			alphabet[i] + "-" + numbers[b] + numbers[e] + numbers[g] + "\n\n" +
			FindObjectOfType<GeneratePlanet>().planet.name + "\nWorld";
	}
}
