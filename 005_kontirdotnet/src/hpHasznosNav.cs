/*
 * Plain property-bag classes that carry data between other parts of the program, with only the
 * first two shaped for XmlSerializer. vtszkonyveles is the XML root: its header values sit beside
 * an array of vtszkonyvelesBizonylat items, so reading one document gives one root object holding
 * every item. navfolyo, navonlineszla and nyitohp have no serialization attributes and hold no
 * logic: each property only reads or writes its backing field. Nullable types are used where a
 * missing value has to stay distinct from zero.
 */
using System;
using System.Xml.Serialization;

namespace kontirdotnet
{
    /// <summary>
    /// AnonymousType keeps the type from being emitted as a named schema type. The XmlRoot with an
    /// empty namespace makes XmlSerializer write and expect a root element named vtszkonyveles with
    /// no namespace, so a document that declares a namespace on its root is rejected when
    /// deserializing. IsNullable false means a null root is not written as an xsi:nil element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class vtszkonyveles
    {

        private string programField;

        private string verzioField;

        /// <summary>
        /// Unset DateTime fields hold DateTime.MinValue. XmlSerializer writes value-type properties
        /// unconditionally, so an unset date is still emitted rather than left out.
        /// </summary>
        private System.DateTime feladdatumField;

        private System.DateTime feladidoField;

        private string cegnevField;

        private string felhasznaloField;

        private System.DateTime beolvasvaField;

        /// <summary>
        /// Backing array for bizonylatok; it stays null until it is assigned or filled from XML.
        /// </summary>
        private vtszkonyvelesBizonylat[] bizonylatokField;

        public string program
        {
            get
            {
                return this.programField;
            }
            set
            {
                this.programField = value;
            }
        }

        public string verzio
        {
            get
            {
                return this.verzioField;
            }
            set
            {
                this.verzioField = value;
            }
        }

        /// <summary>
        /// DataType date makes XmlSerializer write only the calendar part in xsd:date form, so any
        /// time of day stored here is dropped on output.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime feladdatum
        {
            get
            {
                return this.feladdatumField;
            }
            set
            {
                this.feladdatumField = value;
            }
        }

        /// <summary>
        /// DataType time reads and writes only the time of day, so the date component of this
        /// DateTime is not carried through XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "time")]
        public System.DateTime feladido
        {
            get
            {
                return this.feladidoField;
            }
            set
            {
                this.feladidoField = value;
            }
        }

        public string cegnev
        {
            get
            {
                return this.cegnevField;
            }
            set
            {
                this.cegnevField = value;
            }
        }

        public string felhasznalo
        {
            get
            {
                return this.felhasznaloField;
            }
            set
            {
                this.felhasznaloField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime beolvasva
        {
            get
            {
                return this.beolvasvaField;
            }
            set
            {
                this.beolvasvaField = value;
            }
        }

        /// <summary>
        /// Serialized as a bizonylatok wrapper element with one bizonylat child per item. A null
        /// array leaves the wrapper out, and reading a document without it leaves the property
        /// null. An empty wrapper gives a zero-length array. IsNullable false means null entries
        /// inside the array are not written as xsi:nil elements.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("bizonylat", IsNullable = false)]
        public vtszkonyvelesBizonylat[] bizonylatok
        {
            get
            {
                return this.bizonylatokField;
            }
            set
            {
                this.bizonylatokField = value;
            }
        }
    }

    /// <summary>
    /// Reachable only as an item of vtszkonyveles.bizonylatok. It has no XmlRoot, so inside each
    /// bizonylat element its child elements are named after its properties.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class vtszkonyvelesBizonylat
    {

        private string adoszamField;

        private string partnernevField;

        private string bizonylatszamField;

        private System.DateTime tejldatumField;

        private string vtszField;

        /// <summary>
        /// The decimals are written through XmlConvert in invariant form with a dot separator. A
        /// missing element leaves the value at 0, which looks the same as an explicit zero.
        /// </summary>
        private decimal mennyisegField;

        private decimal ertekField;

        public string adoszam
        {
            get
            {
                return this.adoszamField;
            }
            set
            {
                this.adoszamField = value;
            }
        }


        public string partnernev
        {
            get
            {
                return this.partnernevField;
            }
            set
            {
                this.partnernevField = value;
            }
        }

        public string bizonylatszam
        {
            get
            {
                return this.bizonylatszamField;
            }
            set
            {
                this.bizonylatszamField = value;
            }
        }

        /// <summary>
        /// Date-only like the header dates, so a time of day set here is not written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime tejldatum
        {
            get
            {
                return this.tejldatumField;
            }
            set
            {
                this.tejldatumField = value;
            }
        }

        public string vtsz
        {
            get
            {
                return this.vtszField;
            }
            set
            {
                this.vtszField = value;
            }
        }

        public decimal mennyiseg
        {
            get
            {
                return this.mennyisegField;
            }
            set
            {
                this.mennyisegField = value;
            }
        }

        public decimal ertek
        {
            get
            {
                return this.ertekField;
            }
            set
            {
                this.ertekField = value;
            }
        }
    }


    /// <summary>
    /// Holder with no XML attributes. The nullable tipus and verzio can stay null when no value was
    /// set, instead of falling back to 0 as the int navfolyoid does.
    /// </summary>
    public class navfolyo
    {

        private int navfolyoidField;

        private string nevField;

        private Nullable<short> tipusField;

        private Nullable<short> verzioField;

        /// <summary>
        /// XML content kept as raw text. Nothing in this class parses or checks it.
        /// </summary>
        private string xmladatField;

        public int navfolyoid
        {
            get
            {
                return this.navfolyoidField;
            }
            set
            {
                this.navfolyoidField = value;
            }
        }

        public string nev
        {
            get
            {
                return this.nevField;
            }
            set
            {
                this.nevField = value;
            }
        }

        public Nullable<short> tipus
        {
            get
            {
                return this.tipusField;
            }
            set
            {
                this.tipusField = value;
            }
        }

        public Nullable<short> verzio
        {
            get
            {
                return this.verzioField;
            }
            set
            {
                this.verzioField = value;
            }
        }

        public string xmladat
        {
            get
            {
                return this.xmladatField;
            }
            set
            {
                this.xmladatField = value;
            }
        }
    }

    /// <summary>
    /// Holder for one invoice record. The short fields default to 0 and invoiceissuedate to
    /// DateTime.MinValue when not assigned, while invoicedeliverydate and insdate can stay null.
    /// Code reading those two has to check HasValue before using .Value, or it throws
    /// InvalidOperationException.
    /// </summary>
    public class navonlineszla
    {

        private string transactionidField;

        private int bizonylatidField;

        private string invoicenumberField;

        private short invoicedirectionField;

        private short paymentmethodField;

        private System.DateTime invoiceissuedateField;

        private System.Nullable<System.DateTime> invoicedeliverydateField;

        private string originalinvoicenumberField;

        private System.Nullable<System.DateTime> insdateField;

        private short invoicecategoryField;

        private string versionField;

        /// <summary>
        /// Invoice XML held as a plain string, with no parsing or validation here.
        /// </summary>
        private string invoicexmlField;

        public string transactionid
        {
            get
            {
                return this.transactionidField;
            }
            set
            {
                this.transactionidField = value;
            }
        }

        public int bizonylatid
        {
            get
            {
                return this.bizonylatidField;
            }
            set
            {
                this.bizonylatidField = value;
            }
        }
        
        public string invoicenumber
        {
            get
            {
                return this.invoicenumberField;
            }
            set
            {
                this.invoicenumberField = value;
            }
        }

        public short invoicedirection
        {
            get
            {
                return this.invoicedirectionField;
            }
            set
            {
                this.invoicedirectionField = value;
            }
        }

        public short paymentmethod
        {
            get
            {
                return this.paymentmethodField;
            }
            set
            {
                this.paymentmethodField = value;
            }
        }

        public System.DateTime invoiceissuedate
        {
            get
            {
                return this.invoiceissuedateField;
            }
            set
            {
                this.invoiceissuedateField = value;
            }
        }

        public System.Nullable<System.DateTime> invoicedeliverydate
        {
            get
            {
                return this.invoicedeliverydateField;
            }
            set
            {
                this.invoicedeliverydateField = value;
            }
        }

        public string originalinvoicenumber
        {
            get
            {
                return this.originalinvoicenumberField;
            }
            set
            {
                this.originalinvoicenumberField = value;
            }
        }

        public System.Nullable<System.DateTime> insdate
        {
            get
            {
                return this.insdateField;
            }
            set
            {
                this.insdateField = value;
            }
        }

        public short invoicecategory
        {
            get
            {
                return this.invoicecategoryField;
            }
            set
            {
                this.invoicecategoryField = value;
            }
        }
        
        public string version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        public string invoicexml
        {
            get
            {
                return this.invoicexmlField;
            }
            set
            {
                this.invoicexmlField = value;
            }
        }
    }

    /// <summary>
    /// Three-field holder with no behavior of its own.
    /// </summary>
    public class nyitohp
    {
        private short idoszak_azonositoField;

        private int hppenztaridField;

        /// <summary>
        /// Null here is distinct from a zero value. C# lifted arithmetic propagates null, so adding
        /// 5 to a null nyito_ertek gives null, not 5. Callers summing these values have to
        /// substitute a default such as GetValueOrDefault() first.
        /// </summary>
        private Nullable<decimal> nyito_ertekField;

        public short idoszak_azonosito
        {
            get
            {
                return this.idoszak_azonositoField;
            }
            set
            {
                this.idoszak_azonositoField = value;
            }
        }

        public int hppenztarid
        {
            get
            {
                return this.hppenztaridField;
            }
            set
            {
                this.hppenztaridField = value;
            }
        }

        public Nullable<decimal> nyito_ertek
        {
            get
            {
                return this.nyito_ertekField;
            }
            set
            {
                this.nyito_ertekField = value;
            }
        }
    }
}
