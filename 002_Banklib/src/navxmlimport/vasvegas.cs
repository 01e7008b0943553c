/*
 * Plain record of a vtsz string and two nullable decimal amounts.
 */
namespace navxmlimport
{
    using kontirdotnet;

    public class vasvegas
    {
        public string vtsz { get; set; }
        public decimal? vasmennyiseg { get; set; }
        public decimal? vasertek { get; set; }
    }
}
