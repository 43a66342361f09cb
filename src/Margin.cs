/*
 * Serializable holder for four edge margins, each defaulting to zero.
 */
using UnityEngine;

[System.Serializable]
public class Margin
{
	public float left	= 0;	// 左余白
	public float top	= 0;	// 上余白
	public float right	= 0;	// 右余白
	public float bottom	= 0;	// 下余白
}
