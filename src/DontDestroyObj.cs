/*
 * Keeps its GameObject alive across scene loads until Destroiy removes it.
 */
using UnityEngine;

public class DontDestroyObj : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Destroiy()
    {
        Destroy(gameObject);
    }
}
