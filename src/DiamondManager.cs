/*
 * Holds the diamond count in a public field, starting at zero.
 */
using UnityEngine;

public class DiamondManager : MonoBehaviour
{
	public int Diamond;
}
