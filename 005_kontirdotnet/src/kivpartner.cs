/*
 * Partner chosen for a list and user; vsafaanallistasqlosszeallit filters on listakod and
 * kruserid.
 */
namespace kontirdotnet
{
    public partial class kivpartner
    {
        public int listakod { get; set; }
        public int kruserid { get; set; }
        public int partnerid { get; set; }
    }
}
