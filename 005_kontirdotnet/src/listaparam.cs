namespace kontirdotnet
{
    /// <summary>
    /// lekérdezéshez a paraméterek
    /// </summary>
    public class listaparam
    {
        public int listakod { get; set; }
        public int kruserid { get; set; }
        public string param { get; set; }
    }
}
