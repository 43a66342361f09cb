/*
 * Fades a UI Graphic through a mask cutout by writing shader properties on its material, with the
 * cutout amount inverted into _Range; an exact range of 0 turns the graphic off until the next
 * call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// 適用したイメージにマスク効果を付与
/// </summary>
public class FadeImage : Graphic, IFade
{
	[SerializeField]
	Texture maskTexture;
	
	/// <summary>
	/// 現在のフェードの状態
	/// </summary>
	public float Range { get; private set; }

	/// <summary>
	/// マスク状態を更新
	/// </summary>
	/// <param name="range">Range.</param>
	public void UpdateMaskCutout(float range)
	{
		enabled = true;
		Range = range;
		// For example, range 0.25 is written to the shader as 0.75.
		material.SetFloat("_Range", 1f - range);
		var mask = GetComponent<Mask>();

		if(range == 0f)
		{
			enabled = false;
		}

	}

	/// <summary>
	/// マスク画像割り当て
	/// </summary>
	/// <param name="texture">Texture.</param>
	public void UpdateMaskTexture(Texture texture)
	{
		material.SetTexture("_MaskTex", texture);
		material.SetColor("_Color", color);
	}

}
