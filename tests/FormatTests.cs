// The money, date and year texts (U, S) that every screen shows.
using System;
using Xunit;

/// <summary>
/// Pins the shared formatters to fixed values: Korean-unit and comma-grouped money text, a moment
/// stored as text and read back, and the sexagenary year name.
/// </summary>
public class FormatTests
{
	[Theory]
	[InlineData(0L, "0냥", "0냥")]
	[InlineData(9999L, "9999냥", "9,999냥")]
	[InlineData(10000L, "1만냥", "10,000냥")]
	[InlineData(123450000L, "1억 2345만냥", "123,450,000냥")]
	[InlineData(100000001L, "1억 1냥", "100,000,001냥")]
	[InlineData(9000000000000000000L, "900경냥", "9,000,000,000,000,000,000냥")]
	[InlineData(-12345L, "-1만 2345냥", "-12,345냥")]
	public void MoneyTexts(long money, string korean, string digits)
	{
		// 123450000 splits into 1억 (10^8) and 2345만 (10^4), and zero groups are dropped, so
		// 100000001 reads 1억 1냥.
		Assert.Equal(korean, U.GetStringNumber(money));
		Assert.Equal(digits, S.GetNumberString(money));
	}

	[Fact]
	public void StoredDateReadsBackToTheSameMoment()
	{
		DateTime d = new DateTime(2024, 3, 5, 13, 7, 9, DateTimeKind.Local).AddTicks(1234);
		string s = U.GetTimeString(d);
		Assert.Equal(d, U.GetDateFromString(s));
		Assert.Equal("2024.03.05", U.GetDateFromStringYMD(s));
		Assert.Equal(DateTime.Now.Date, U.GetDateFromString(U.GetCurrentTimeString()).Date);
		// The stored text is ToBinary written as a decimal string, so both ticks and kind survive.
		Assert.Equal(d.ToBinary().ToString(), s);
	}

	[Theory]
	[InlineData(1984, "갑자")]
	[InlineData(2026, "병오")]
	[InlineData(1, "신유")]
	public void GanjiYear(int year, string name)
	{
		Assert.Equal(name, U.GetGanjiYear(year));
	}
}
