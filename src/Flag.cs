/*
 * Packs up to 32 on/off flags into one uint, indexed by the integer values of T (normally an
 * enum). Each setter checks the index with ErrorCheck and then sets or clears bit 1 << index. The
 * bulk methods walk the enum values found through the type of flag_max, the value passed to the
 * constructor.
 */
using UnityEngine;
using System;

//フラグクラス
public class Flag<T> where T : IConvertible
{
	private uint flag;
	/// <summary>
	/// Used for its type in the bulk methods, and in GetFlags for its integer value as the array
	/// length.
	/// </summary>
	private T flag_max;
	private uint BASE_FLAG = 1;

	//コンストラクタ
	public Flag(T arg_flag_max)
	{
		flag_max = arg_flag_max;
	}

	//フラグ番号に対応さるエラーチェックを行います
	private bool ErrorCheck(T num)
	{
		int max = 32;
		// Valid indexes are 0 to 31; true means the index is out of range.
		if (num.ToInt32(null) >= max)
		{
			return true;
		}
		if (num.ToInt32(null) < 0)
		{
			return true;
		}
		return false;
	}

	//フラグを1にします
	public void OnFlag(T num)
	{
		bool arg_error = this.ErrorCheck(num);
		if (!arg_error)
		{
			// For example, index 3 sets mask 8; the & 31 keeps the shift within the uint's 32
			// bits.
			flag |= BASE_FLAG << (num.ToInt32(null) & 31); //Int32
		}
		else
		{
			Debug.LogWarning("Not able to turn ON the " + num);
		}
	}

	//フラグを0にします
	public void OffFlag(T num)
	{
		bool arg_error = this.ErrorCheck(num);
		if (!arg_error)
		{
			flag &= ~(BASE_FLAG << (num.ToInt32(null) & 31)); //Int32
		}
		else
		{
			Debug.LogWarning("Not able to turn OFF the " + num);
		}
	}

	//フラグを任意の値に変更します
	public void SetFlag(T num, bool arg_flag)
	{
		if (arg_flag)
		{
			bool arg_error = ErrorCheck(num);
			if (!arg_error)
			{
				flag |= BASE_FLAG << (num.ToInt32(null) & 31);
			}
		}
		else
		{
			bool arg_error = ErrorCheck(num);
			if (!arg_error)
			{
				flag &= ~(BASE_FLAG << (num.ToInt32(null) & 31));
			}
		}
	}

	//全フラグの値を変更します
	public void SetFlag(bool arg_flag)
	{
		string[] TempEnum = Enum.GetNames(flag_max.GetType());
		Array TempEnumValue = Enum.GetValues(flag_max.GetType());

		// Every value except the last, in Enum.GetValues order, is set or cleared.
		for (int i = 0; i < TempEnum.Length - 1; ++i)
		{
			this.SetFlag((T)TempEnumValue.GetValue(i), arg_flag);
		}
	}

	//フラグの値を取得します
	public bool GetFlag(T num)
	{
		bool arg_temp_flag = false;

		// The bit is tested before the range check, so an out-of-range index still returns false.
		if ((flag & BASE_FLAG << num.ToInt32(null)) != 0)
		{
			bool arg_error = ErrorCheck(num);
			if (!arg_error)
			{
				arg_temp_flag = true;
			}
		}

		return arg_temp_flag;
	}

	//全フラグの値を取得します
	public bool[] GetFlags()
	{
		// The length is flag_max's integer value, and slot i reads the i-th enum value rather than
		// the value i.
		bool[] arg_tempflag = new bool[flag_max.ToInt32(null)];

		Array TempEnumValue = Enum.GetValues(flag_max.GetType());

		for (int i = 0; i < arg_tempflag.Length; ++i)
		{
			arg_tempflag[i] = this.GetFlag((T)TempEnumValue.GetValue(i));
		}

		return arg_tempflag;
	}

	//フラグの値を表示します
	public void ShowFlag(T num)
	{
		Debug.Log(num.GetType().Name + "." + num.ToString() + ": " +
							this.GetFlag(num));
	}

	//全フラグの値を表示します
	public void ShowAllFlag()
	{
		string[] TempEnum = Enum.GetNames(flag_max.GetType());
		Array TempEnumValue = Enum.GetValues(flag_max.GetType());

		for (int i = 0; i < TempEnum.Length - 1; ++i)
		{

			Debug.Log(flag_max.GetType().Name + "." + TempEnum[i] +
							  ": " + this.GetFlag((T)TempEnumValue.GetValue(i)));
		}
	}
}
