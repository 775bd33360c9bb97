/*
 * Holds the energy count in a public field, starting at zero.
 */
using UnityEngine;

public class EnergyManager : MonoBehaviour
{
	public int Energy;
}
