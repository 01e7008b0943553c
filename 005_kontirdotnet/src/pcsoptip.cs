/*
 * A partner group type: partnercsoportPopup reselects it by pcstipid and edits pcsnev. It also has
 * four nullable short values.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class pcsoptip
    {
        public int pcstipid { get; set; }
        public string pcsnev { get; set; }
        public Nullable<short> engi { get; set; }
        public Nullable<short> engforg { get; set; }
        public Nullable<short> engpartner { get; set; }
        public Nullable<short> engtermek { get; set; }
    }
}
