/*
 * Shows one of five objects at a time, chosen at random. It plays "moleAnima" on the chosen
 * object, and when that animation's event calls AnimaEnd it hides the object and clears animaOk so
 * the next frame picks another. Start wires AnimaEnd through each entry's AddEventDelegate. Init
 * hides all five and resets the flag. The list must hold at least five entries, each with an
 * Animator and an AddEventDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoleHole : MonoBehaviour {

    [SerializeField]
    private List<GameObject> molelist = new List<GameObject>();
    private GameObject nowanima;
    private bool animaOk;

	public void Init () {

        animaOk = false;

        molelist[0].SetActive(false);
        molelist[1].SetActive(false);
        molelist[2].SetActive(false);
        molelist[3].SetActive(false);
        molelist[4].SetActive(false);
	}

    void Start()
    {
        animaOk = false;

        molelist[0].GetComponent<AddEventDelegate>().AddEvent(new EventDelegate.Callback(AnimaEnd));
        molelist[1].GetComponent<AddEventDelegate>().AddEvent(new EventDelegate.Callback(AnimaEnd));
        molelist[2].GetComponent<AddEventDelegate>().AddEvent(new EventDelegate.Callback(AnimaEnd));
        molelist[3].GetComponent<AddEventDelegate>().AddEvent(new EventDelegate.Callback(AnimaEnd));
        molelist[4].GetComponent<AddEventDelegate>().AddEvent(new EventDelegate.Callback(AnimaEnd));
    }

	void Update (){

        // Integer Random.Range excludes the upper bound, giving indices 0 to 4; a value is drawn
        // every frame but used only when idle.
        int rand = Random.Range(0, 5);

        // animaOk keeps a single object animating until AnimaEnd clears it.
        if (!animaOk) {
            molelist[rand].SetActive(true);
            nowanima = molelist[rand];
            molelist[rand].GetComponent<Animator>().Play("moleAnima");
            animaOk = true;
        }
	}

    private void AnimaEnd() {
        nowanima.SetActive(false);
        animaOk = false;
    }
}
