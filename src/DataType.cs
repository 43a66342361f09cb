/// <summary>
/// アプリ情報送信データの種類
/// </summary>
public enum DataType
{
	起動回数,
	ステージ別クリアカウント,
	ステージ別プレイカウント,
	武器所持ユーザーカウント,
}
