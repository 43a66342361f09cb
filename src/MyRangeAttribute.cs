/*
 * Inspector attribute holding a minimum and a maximum, stored as either int or float depending on
 * which constructor ran. The pair the constructor does not set stays at zero.
 */
using UnityEngine;

public class MyRangeAttribute : PropertyAttribute {
	private float	min_f;		// 入力可能数値(float)[InputMinValue]
	private float	max_f;		// 入力可能数値(float)[InputMaxValue]
	
	private int		min_i;		// 入力可能数値(int)[InputMinValue]
	private int		max_i;		// 入力可能数値(int)[InputMaxValue]

	/// <summary>
	/// Init
	/// </summary>
	/// <param name="arg_min">Minimum value.</param>
	/// <param name="arg_max">Max value.</param>
	public MyRangeAttribute( int arg_min, int arg_max)
	{
		// Integer literals such as [MyRange(0, 10)] pick this constructor, so MinF and MaxF then
		// read 0.
		this.min_i	= arg_min;
		this.max_i	= arg_max;
	}

	/// <summary>
	/// Init
	/// </summary>
	/// <param name="arg_min">Minimum value.</param>
	/// <param name="arg_max">Max value.</param>
	public MyRangeAttribute( float arg_min, float arg_max)
	{
		// Float literals such as 0.5f pick this constructor, so MinI and MaxI then read 0.
		this.min_f	= arg_min;
		this.max_f	= arg_max;
	}

	public float MinF { get{ return this.min_f; } }
	public float MaxF { get{ return this.max_f; } }

	public int MinI { get{ return this.min_i; } }
	public int MaxI { get{ return this.max_i; } }
}
