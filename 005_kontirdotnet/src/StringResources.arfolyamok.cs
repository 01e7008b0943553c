namespace kontirdotnet
{
    internal static partial class StringResources
    {
        // az árfolyam dátuma ebben az alakban kerül az adatbázisba (mint az áfa érvényesség kezdete: wind_afatipusok)
        internal static string DateFormat()
        {
            return "yyyy.MM.dd";
        }
    }
}
