namespace kontirdotnet
{
    public partial class kontirsavhp
    {
    }
}
