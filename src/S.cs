using System.Globalization;

/// <summary>
/// Number texts.
/// </summary>
public static class S
{
	static readonly string[] UNITS = { "", "만", "억", "조", "경" };

	/// <summary>
	/// Digits with commas and 냥, e.g. 1234567 gives "1,234,567냥".
	/// </summary>
	public static string GetNumberString(long _num)
	{
		return _num.ToString("#,0", CultureInfo.InvariantCulture) + "냥";
	}

	/// <summary>
	/// Korean units, empty groups left out, e.g. 123450000 gives "1억 2345만", 0 gives "0".
	/// </summary>
	public static string Number2Hangle(long _num)
	{
		if (_num == 0)
			return "0";

		string sign = _num < 0 ? "-" : string.Empty;
		ulong n = _num < 0 ? (ulong)(-(_num + 1)) + 1 : (ulong)_num;
		string ret = string.Empty;
		for (int i = 0; n > 0; i++, n /= 10000)
		{
			ulong part = n % 10000;
			if (part > 0)
				ret = part + UNITS[i] + (ret.Length > 0 ? " " + ret : string.Empty);
		}
		return sign + ret;
	}
}
