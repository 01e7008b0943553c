namespace kontirdotnet
{
    // Tagi kölcsön lista sora (SqlQuery<tagilistaclass> eredménye): forgalom és az esetek száma az átlaghoz
    public class tagilistaclass
    {
        public decimal forgalom { get; set; }
        public decimal estevf { get; set; }
    }
}
