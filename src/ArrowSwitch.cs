/*
 * Shows or hides the object this component sits on, on request.
 */
using UnityEngine;

public class ArrowSwitch : MonoBehaviour {



    public void ArrowShow() {
        gameObject.SetActive(true);
    }

    public void ArrowHide() {
        gameObject.SetActive(false);
    }

}
