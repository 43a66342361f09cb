/// <summary>
/// マスクフェードの描画側
/// </summary>
public interface IFade
{
	/// <summary>
	/// フェード値
	/// </summary>
	float Range { get; }

	/// <summary>
	/// フェード経過値を伝える
	/// </summary>
	void UpdateMaskCutout(float range);
}
