/*
 * Declares a MonoBehaviour with no members or behaviour.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
public class MarketPlacement : MonoBehaviour
{
}
