namespace kontirdotnet
{
    public partial class adotorv_Result
    {
    }
}
