namespace kontirdotnet
{
    public partial class banktranmegj
    {
    }
}
