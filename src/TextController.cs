/*
 * Shows scenario lines in order in a UI Text, the first at Start and the next on each left mouse
 * click until the array runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextController : MonoBehaviour {
    
    public string[] scenarios;

    public Text uiText;

    int currentLine = 0;

    // Use this for initialization
    void Start () {

        TextUpdate();
    }
	
	// Update is called once per frame
	void Update () {
        if (currentLine < scenarios.Length)
        {
            if (Input.GetMouseButtonDown(0))
            {
                TextUpdate();
            }
        }
        
    }

    void TextUpdate()
    {
        uiText.text = scenarios[currentLine];
        currentLine++;
    }
}
