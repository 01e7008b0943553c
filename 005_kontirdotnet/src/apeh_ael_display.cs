/*
 * Extends apeh_ael with two string properties, sortipus and ertvagybesz.
 */
namespace kontirdotnet
{
    public class apeh_ael_display : apeh_ael
    {
        public string sortipus { get; set; }
        public string ertvagybesz { get; set;  }
    }
}
