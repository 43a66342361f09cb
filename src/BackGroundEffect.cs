/*
 * Moves the two haze transforms to the background sprite's top and bottom world y, setting their x
 * and z to zero.
 */
using UnityEngine;

public class BackGroundEffect : MonoBehaviour {

	[SerializeField]
	private Transform[] haze = null;	//上辺下辺ゆらゆら

	public void SetPoint(SpriteRenderer background)
	{
		var bounds = background.bounds;
		var min = bounds.min.y;
		var max = bounds.max.y;
		haze[0].position = Vector3.up * max;
		haze[1].position = Vector3.up * min;
	}
}
