namespace _standard
{
	/// <summary>
	/// The string table behind chc(id) of banklibcommon.WiseCib.cs (wisetocam, cibtocam), recovered from the twins of its code
	/// </summary>
	public static class Z
	{
		public static string chc(int id)
		{
			switch (id)
			{
				case 3: return "qqq";
				case 4: return "qqw";
				case 7: return ",";
				case 8: return "\"";
				case 5416: return "hu-HU"; // use: the culture named hu that parses the yyyy.MM.dd dates
				case 3376: return "1"; // use: LglSeqNb, as the other converters write it
				case 3384: return "-"; // use: between the two dates of the statement Id, as kandhtocam writes it
				case 1384: return "-"; // use: the same in cibtocam
				case 3350: return "PMNT"; // use: Domn.Cd of every converter
				case 3812: return "PMNT"; // use: the same in cibtocam
				case 3112: return "HUF"; // use: the currency when the account cell names none
				case 3512: return "A"; // use: the booking date column, the one the date range is read from (column 1)
				default: return string.Empty; // 1312, 3344, 3400, 3408, 3432, 3824, 3832: cannot be told
			}
		}
	}
}
