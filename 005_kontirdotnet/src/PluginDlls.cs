/*
 * Plain data holder of three settable strings and one bool, with no logic of its own.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class PluginDlls
    {
        public bool b { get; set; }

        public string dllnev { get; set; }

        public string description { get; set; }
        public string Nev { get; set; }
    }
}
