namespace kontirdotnet
{
    public partial class penztartetelr
    {
    }
}
