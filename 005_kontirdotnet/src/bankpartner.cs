namespace kontirdotnet
{
    // a bankszámlaszámok partnerei (002 banklib: partnerjavaslat a kivonat ellenszámlája alapján)
    public partial class bankpartner
    {
        public int bankpartnerid { get; set; }
        public string bankszam { get; set; }
        public System.Nullable<int> partnerid { get; set; }
    }
}
