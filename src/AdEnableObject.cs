/*
 * Hides its GameObject at start when AdManager.IsAd is false.
 */
using UnityEngine;

public class AdEnableObject : MonoBehaviour
{
    private void Start()
    {
        if (AdManager.IsAd == false) this.gameObject.SetActive(false);
    }
}
