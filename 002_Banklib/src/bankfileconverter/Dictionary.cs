namespace bankfileconverter
{
	/// <summary>
	/// Constants of the Duna and OTP CSV converters (dunatocam, ofsztocam), as their twins (kandhtocam, bbtocam) write them
	/// </summary>
	public static class Dictionary
	{
		public const string C_FIELD_DELIMITER = ";";
		public const string C_FIELD_DELIMITER_STR = ";";
		public const string C_TEXT_DELIMITER = "\"";
		public const string C_PERIOD_FORMAT = "yyMMdd";
		public const string C_PERIOD_SEPARATOR = "-";
		public const string C_PERIOD_SEPARATOR_OTP = "-";
		public const string C_LEGAL_SEQUENCE_NUMBER = "0";
		public const string C_CAM_TRANSACTION_CODE_PMNT = "PMNT";
		public const string C_CAM_TRANSACTION_CODE_PMNT_OTP = "PMNT";
		public const string C_CAM_TRANSACTION_CODE_CAMT = "";
	}
}
