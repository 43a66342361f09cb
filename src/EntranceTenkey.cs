/*
 * Holds the scene's keypad object and the lid that covers it.
 */
using UnityEngine;

public class EntranceTenkey : MonoBehaviour
{
    //テンキー
    public GameObject entranceTenkeyOpen;
    //テンキーの蓋
    public GameObject entranceTenkeyClose;
}
