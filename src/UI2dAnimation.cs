/*
 * Every frame, also in the editor, copies the sprite field into the UI2DSprite, so animating the
 * field changes the shown image; null keeps it.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(UI2DSprite))]
public class UI2dAnimation : MonoBehaviour 
{
	[HideInInspector] public Sprite sprite;

	private UI2DSprite		ui2dsprite;
		
	private void Awake()
	{
		ui2dsprite = this.gameObject.GetComponent<UI2DSprite>();
	}

	private void Update()
	{
		if( sprite != null )
		{
			ui2dsprite.sprite2D = sprite;
		}
	}
		
}
