using System;

/// <summary>
/// One card's data; CardFactory makes one per CardInfo entry (and a blank bomb card).
/// </summary>
public struct S_Card
{
	public int idx;
	public int month;
	public int kind;
	public int score;

	public S_Card(int _idx, int _month, int _kind, int _score)
	{
		idx = _idx;
		month = _month;
		kind = _kind;
		score = _score;
	}
}

/// <summary>
/// One chronicle line: a reign from start to end (dates in U's stored form), kept in PlayerPrefs
/// and in the cloud save.
/// </summary>
[Serializable]
public struct S_Record
{
	public string start;
	public string end;
	public int win;
	public int draw;
	public int lose;
	public long winMoney;
	public int line;
}

/// <summary>
/// Revival entry of saves before version 110 (read only to cancel its alarm).
/// </summary>
public struct S_Revival
{
	public int R_group;
	public int R_request;
	public int R_level;
	public long R_wealth;
	public string R_date;

	public S_Revival(int _group, int _request, int _level, long _wealth, string _date)
	{
		R_group = _group;
		R_request = _request;
		R_level = _level;
		R_wealth = _wealth;
		R_date = _date;
	}
}

/// <summary>
/// A beaten level that comes back at R_date (DateTime.ToBinary as text).
/// </summary>
public struct S_Revival2
{
	public int R_level;
	public string R_date;

	public S_Revival2(int _level, string _date)
	{
		R_level = _level;
		R_date = _date;
	}
}
