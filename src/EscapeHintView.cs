using UnityEngine;

public class EscapeHintView : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
}
