// Stand-in for the vendor's news service of dotnetcommon (infonews): the news that the maker's server
// hands a registered program at company open cannot be had here, so there is no news to show.
namespace dotnetcommon
{
    public static class infonews
    {
        public static void ShowInfonews(string reg, ushort regkod)
        {
        }
    }
}
