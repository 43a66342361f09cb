/*
 * Holds a wall's on-state and off-state objects for other scripts to toggle.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
	public GameObject wallOn, wallOff;
}
