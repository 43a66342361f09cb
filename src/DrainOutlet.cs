/*
 * Holds two inspector-assigned position tweens for other code to drive.
 */
using UnityEngine;

public class DrainOutlet : MonoBehaviour
{

    public TweenPosition DrainOutletLeft;
    public TweenPosition DrainOutletRight;


}
