using System;
using System.Globalization;

/// <summary>
/// Small helpers: powers, money text, the stored date form and its parse, year names, arrays.
/// A date is stored as the text of DateTime.ToBinary (as the revival dates are).
/// </summary>
public static class U
{
	static readonly string STEMS = "갑을병정무기경신임계";
	static readonly string BRANCHES = "자축인묘진사오미신유술해";

	public static int GetPower(int _base, int _exp)
	{
		int ret = 1;
		for (int i = 0; i < _exp; i++)
			ret *= _base;
		return ret;
	}

	/// <summary>
	/// Money in Korean units with 냥, e.g. 123450000 gives "1억 2345만냥".
	/// </summary>
	public static string GetStringNumber(long _money)
	{
		return S.Number2Hangle(_money) + "냥";
	}

	public static string GetCurrentTimeString()
	{
		return GetTimeString(DateTime.Now);
	}

	public static string GetTimeString(DateTime _date)
	{
		return _date.ToBinary().ToString(CultureInfo.InvariantCulture);
	}

	public static DateTime GetDateFromString(string _str)
	{
		return DateTime.FromBinary(long.Parse(_str, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// The stored date as "yyyy.MM.dd".
	/// </summary>
	public static string GetDateFromStringYMD(string _str)
	{
		return GetDateFromString(_str).ToString("yyyy.MM.dd", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Sexagenary name of a year without the trailing 년 (the caller writes "{0}년"), e.g. 2026 gives 병오.
	/// </summary>
	public static string GetGanjiYear(int _year)
	{
		int n = _year - 4;
		return STEMS[((n % 10) + 10) % 10].ToString() + BRANCHES[((n % 12) + 12) % 12];
	}

	/// <summary>
	/// Fills with -1, the "no card" value.
	/// </summary>
	public static void InitArray(int[] _arr)
	{
		for (int i = 0; i < _arr.Length; i++)
			_arr[i] = -1;
	}
}
