/*
 * Holds the place of the interstitial ad network in the game scene.
 */
using UnityEngine;

public class ChartBoostController : MonoBehaviour
{
}
