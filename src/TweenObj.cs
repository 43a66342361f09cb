/*
 * A MonoBehaviour whose only member is an empty Start.
 */
using UnityEngine;

public class TweenObj : MonoBehaviour
{
    void Start()
    {
    }
}
