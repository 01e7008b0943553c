namespace kontirdotnet
{
    public partial class kivonattetelkontiroz
    {
    }
}
