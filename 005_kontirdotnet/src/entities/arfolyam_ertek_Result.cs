namespace kontirdotnet
{
    public partial class arfolyam_ertek_Result
    {
    }
}
