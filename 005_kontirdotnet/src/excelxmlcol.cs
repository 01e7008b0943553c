namespace kontirdotnet
{
    // csvcreate.Rangewrite oszlopleírója: a lekérdezés oszlopa (name), típusa (string, date, double, int) és eltolása a tartomány első oszlopától (swift)
    public class excelxmlcol
    {
        public string name { get; set; }
        public string type { get; set; }
        public int swift { get; set; }
    }
}
