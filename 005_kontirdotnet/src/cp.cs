namespace kontirdotnet
{
    // Bevallás sor és képlete párban (imbevallas, imkepletek)
    public class cp<TBevallas, TKeplet>
    {
    }
}
