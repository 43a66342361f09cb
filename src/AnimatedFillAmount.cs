/*
 * Copies the inspector value fillamount into the sibling UISprite every LateUpdate, in edit mode
 * too, so animations can drive it.
 */
using UnityEngine;
/// <summary>
/// NGUIのfillAmountを動かしやすくする
/// </summary>
[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class AnimatedFillAmount : MonoBehaviour {
	UISprite uisprite;

	[Range(0,1)]
	public float fillamount = 1;

	void OnEnable ()
	{
		uisprite = GetComponent<UISprite>();
		LateUpdate();
	}

	void LateUpdate () {
		uisprite.fillAmount = fillamount;
	}

}
