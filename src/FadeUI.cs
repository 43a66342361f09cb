/*
 * Shows a fade by blitting the source texture through the material, with _Range set to the given
 * value, into a render texture.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Mask))]
[RequireComponent(typeof(RawImage))]
public class FadeUI : MonoBehaviour, IFade
{
	[SerializeField]
	Material mat;
	[SerializeField]
	RenderTexture rt;

	[SerializeField]
	Texture texture;

	/// <summary>
	/// フェード値
	/// </summary>
	public float Range { get; private set; }

	/// <summary>
	/// フェード経過値を伝える
	/// </summary>
	/// <param name="range">Range.</param>
	public void UpdateMaskCutout(float range)
	{
		mat.SetFloat("_Range", range);
		Graphics.Blit(texture, rt, mat);

		var mask = GetComponent<Mask>();
		// Disabling then re-enabling the Mask runs its disable and enable handling again while
		// leaving it enabled.
		mask.enabled = false;
		mask.enabled = true;
	}
}
