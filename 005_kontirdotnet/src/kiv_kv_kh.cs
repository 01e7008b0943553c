/*
 * Row of listakod and kruserid, plus the fbonttip and felbonttipid values.
 */
namespace kontirdotnet
{
    public partial class kiv_kv_kh
    {
        public int listakod { get; set; }
        public int kruserid { get; set; }
        public short fbonttip { get; set; }
        public int felbonttipid { get; set; }
    }
}
