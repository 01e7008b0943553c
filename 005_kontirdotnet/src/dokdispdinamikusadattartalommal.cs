/*
 * Two data-holder classes with only auto-properties and no constructors. Every reference member,
 * including the Children list and the bitmap properties, starts null until a caller sets it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace kontirdotnet
{
    /// <summary>
    /// Flat record holding dokid, ev, biztipid, bszam and partnerid together with category names
    /// and ids; kategoriaid_old sits beside kategoriaid so both values can be kept at once.
    /// </summary>
    public class dokdisplayseged
    {
        public int dokid { get; set; }
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public int partnerid { get; set; }
        public string doknev { get; set; }
        public string dokmegjegyzes { get; set; }
        public Guid dokguid { get; set; }
        public string kategorianev { get; set; }
        public int kategoriaid { get; set; }
        public int kategoria_szulo { get; set; }
        public string kategorianev_szulo { get; set; }
        public int kategoriaid_old { get; set; }
        public BitmapSource ficon { get; set; }
    }
    public class dokTreeAdat
    {
        public int foid { get; set; }
        public int id { get; set; }
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public int partnerid { get; set; }
        public int dokid { get; set; }
        public Guid dokguid { get; set; }
        public string Name { get; set; }
        public int owner { get; set; }
        public int tipus { get; set; }
        public BitmapSource imgsource { get; set; }
        /// <summary>
        /// Holds further dokTreeAdat nodes, making each instance a tree node; the list is null
        /// until assigned, so code walking the tree must check for null before iterating.
        /// </summary>
        public List<dokTreeAdat> Children { get; set; }
    }
}
