/*
 * Writes a random sector label into `text`: one of 20 names, a letter, a dash and three digits,
 * then the planet name from GeneratePlanet and "World", on separate lines.
 */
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
		int nameIndex = Random.Range(0,20);
		// Each digit is drawn independently, so the number runs from 000 to 999.
		int digit1 = Random.Range(0,numbers.Length);
		int digit2 = Random.Range(0,numbers.Length);
		int digit3 = Random.Range(0,numbers.Length);
		int letter = Random.Range(0,alphabet.Length);
		text.text = "Sector\n" + 
			SectorPrimaryNames.Split(new char[1]{','})[nameIndex] + 
			" " +
			alphabet[letter] + "-" + numbers[digit1] + numbers[digit2] + numbers[digit3] + "\n\n" +
			FindObjectOfType<GeneratePlanet>().planet.name + "\nWorld";
	}
}
