namespace kontirdotnet
{
    public partial class prgvar
    {
        /// <summary>
        /// A megerősítést kérő üzenetablakok (törlés) címe
        /// </summary>
        public static string sicSMW()
        {
            return "MEGERŐSÍTÉS";
        }
    }
}
