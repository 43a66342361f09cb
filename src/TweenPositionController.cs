/*
 * Exposes the club room's left and right cushion TweenPosition components, set in the inspector,
 * through one serialized holder class.
 */
using UnityEngine;

public class TweenPositionController : MonoBehaviour
{
	[SerializeField]
	ClubRoom clubRoom;

	#region プロパティ
	/// <summary>
	/// クラブルーム.
	/// </summary>
	public ClubRoom GetClubRoom { get { return clubRoom; } }
	#endregion
	
	#region 新規クラス
	/// <summary>
	/// クラブルーム.
	/// </summary>
	[System.Serializable]
	public class ClubRoom
	{
		public TweenPosition leftCusion, rightCushion;
	}
	#endregion
}
