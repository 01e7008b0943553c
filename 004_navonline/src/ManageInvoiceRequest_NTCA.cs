/*
 * Builds the XML body that XmlSerializer writes as a ManageInvoiceRequest root element in the OSA
 * 3.0 api namespace. The root holds a header, a user, a software descriptor, an exchange token and
 * an operations container. The container holds a compressed-content flag and an array of entries,
 * each with an index, an operation string and an invoice data string. header and user are written
 * in the NTCA common namespace, and the other elements declared here in the api namespace. No
 * member validates or transforms a value, so what is assigned is what gets serialized.
 */
using System.Xml.Serialization;

namespace navonline
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
    public partial class ManageInvoiceRequest {
        
        /// <summary>
        /// XmlSerializer writes child elements in the order the properties are declared, so
        /// reordering the properties below changes the element order of the produced document.
        /// </summary>
        private header headerField;
        
        private user userField;
        
        private ManageInvoiceRequestSoftware softwareField;
        
        /// <summary>
        /// A null token makes XmlSerializer leave the exchangeToken element out instead of writing
        /// an empty one.
        /// </summary>
        private string exchangeTokenField;
        
        private ManageInvoiceRequestInvoiceOperations invoiceOperationsField;
        
        /// <summary>
        /// The namespace set here applies to this element alone; without it header would inherit
        /// the api namespace of the enclosing type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public header header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        /// <summary>
        /// Same per-element override as header, so user is written in the common namespace while
        /// its siblings stay in the api namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public user user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <summary>
        /// With no XmlElement attribute, the element name comes from the property name and the
        /// namespace from this type's api namespace.
        /// </summary>
        public ManageInvoiceRequestSoftware software {
            get {
                return this.softwareField;
            }
            set {
                this.softwareField = value;
            }
        }
        
        public string exchangeToken {
            get {
                return this.exchangeTokenField;
            }
            set {
                this.exchangeTokenField = value;
            }
        }
        
        public ManageInvoiceRequestInvoiceOperations invoiceOperations {
            get {
                return this.invoiceOperationsField;
            }
            set {
                this.invoiceOperationsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class ManageInvoiceRequestSoftware {
        
        /// <summary>
        /// Each of the eight strings becomes a child element named after its property, in
        /// declaration order, and is skipped when null. The class matches the software classes of
        /// the other requests field for field but is a separate type, so values must be copied to
        /// reuse them there.
        /// </summary>
        private string softwareIdField;
        
        private string softwareNameField;
        
        private string softwareOperationField;
        
        private string softwareMainVersionField;
        
        private string softwareDevNameField;
        
        private string softwareDevContactField;
        
        private string softwareDevCountryCodeField;
        
        private string softwareDevTaxNumberField;
        
        public string softwareId {
            get {
                return this.softwareIdField;
            }
            set {
                this.softwareIdField = value;
            }
        }
        
        public string softwareName {
            get {
                return this.softwareNameField;
            }
            set {
                this.softwareNameField = value;
            }
        }
        
        public string softwareOperation {
            get {
                return this.softwareOperationField;
            }
            set {
                this.softwareOperationField = value;
            }
        }
        
        public string softwareMainVersion {
            get {
                return this.softwareMainVersionField;
            }
            set {
                this.softwareMainVersionField = value;
            }
        }
        
        public string softwareDevName {
            get {
                return this.softwareDevNameField;
            }
            set {
                this.softwareDevNameField = value;
            }
        }
        
        public string softwareDevContact {
            get {
                return this.softwareDevContactField;
            }
            set {
                this.softwareDevContactField = value;
            }
        }
        
        public string softwareDevCountryCode {
            get {
                return this.softwareDevCountryCodeField;
            }
            set {
                this.softwareDevCountryCodeField = value;
            }
        }
        
        public string softwareDevTaxNumber {
            get {
                return this.softwareDevTaxNumberField;
            }
            set {
                this.softwareDevTaxNumberField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class ManageInvoiceRequestInvoiceOperations {
        
        /// <summary>
        /// A bool with no matching Specified member is always serialized, so an unset flag goes out
        /// as false.
        /// </summary>
        private bool compressedContentField;
        
        private ManageInvoiceRequestInvoiceOperationsInvoiceOperation[] invoiceOperationField;
        
        public bool compressedContent {
            get {
                return this.compressedContentField;
            }
            set {
                this.compressedContentField = value;
            }
        }
        
        /// <summary>
        /// XmlElement on an array writes each entry as a repeated invoiceOperation element directly
        /// under invoiceOperations, with no wrapper element. For example, two entries give two
        /// sibling invoiceOperation elements after compressedContent, while a null or empty array
        /// writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("invoiceOperation")]
        public ManageInvoiceRequestInvoiceOperationsInvoiceOperation[] invoiceOperation {
            get {
                return this.invoiceOperationField;
            }
            set {
                this.invoiceOperationField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class ManageInvoiceRequestInvoiceOperationsInvoiceOperation {
        
        /// <summary>
        /// Always serialized, so an entry whose index was never set is sent as 0; nothing here
        /// keeps indexes unique or matched to array position.
        /// </summary>
        private int indexField;
        
        /// <summary>
        /// Written as an invoiceOperation child inside each invoiceOperation entry, so that element
        /// name occurs at two nesting levels.
        /// </summary>
        private string invoiceOperationField;
        
        /// <summary>
        /// Carried as an opaque string: nothing here encodes, compresses or checks it, and the
        /// serializer only applies XML escaping.
        /// </summary>
        private string invoiceDataField;
        
        public int index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
        
        public string invoiceOperation {
            get {
                return this.invoiceOperationField;
            }
            set {
                this.invoiceOperationField = value;
            }
        }
        
        public string invoiceData {
            get {
                return this.invoiceDataField;
            }
            set {
                this.invoiceDataField = value;
            }
        }
    }
}
