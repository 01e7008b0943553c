namespace kontirdotnet
{
    public partial class bankpartner
    {
    }
}
