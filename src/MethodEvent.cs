/// <summary>
/// 背景オブジェクトのタグに登録するイベント
/// </summary>
public delegate void MethodEvent();
