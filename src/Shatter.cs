/*
 * Init gives shatterObj's tween three seconds after half-second delay; shatterObjOpen unchanged.
 */
using UnityEngine;
using UI;

public class Shatter : MonoBehaviour
{
    public TweenPosition shatterObj;
    public TweenPosition shatterObjOpen;

    public void Init(){
        shatterObj.duration = 3.0f;
        shatterObj.delay = 0.5f;
    }
}
