/// <summary>
/// ジェスチャー検出.
/// </summary>
public interface IGestureDetector
{
	/// <summary>
	/// 今フレームの入力を渡す.
	/// </summary>
	void Enqueue(CustomInput currentInput);
}
