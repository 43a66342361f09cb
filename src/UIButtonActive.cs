/*
 * Activates or deactivates the GameObject passed to its two public methods.
 */
using UnityEngine;

public class UIButtonActive : MonoBehaviour {
	public void Active(GameObject button)
	{
		button.SetActive(true);
	}
	public void InActive(GameObject button)
	{
		button.SetActive(false);
	}
}
