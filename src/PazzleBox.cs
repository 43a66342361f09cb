/*
 * Pressing a box makes it the one the puzzle moves on the next flick.
 */
using UnityEngine;

public class PazzleBox : MonoBehaviour {

    [SerializeField] private Pazzle pazzleManager;

    private Vector2 position;

    public Vector2 Position {
        get {
            return position;
        }
    }

    public void OnPress() {
        Debug.Log(" aaaaaaaaaaaaaaaaaaaaaaaaaaaaa " + gameObject.name);
        pazzleManager.touchedBox = this;
    }
}
