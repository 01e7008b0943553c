namespace kontirdotnet
{
    public partial class penztarfej
    {
    }
}
