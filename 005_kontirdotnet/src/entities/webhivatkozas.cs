namespace kontirdotnet
{
    public partial class webhivatkozas
    {
    }
}
