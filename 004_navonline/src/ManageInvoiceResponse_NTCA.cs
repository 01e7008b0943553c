/*
 * Maps the XML reply to an invoice-management request onto objects that
 * System.Xml.Serialization.XmlSerializer can read and write. The root ManageInvoiceResponse
 * element is in the OSA 3.0 api namespace, but its header and result children are read from the
 * NTCA 1.0 common namespace. Child elements in any other namespace are skipped, so the matching
 * properties stay null. The header type carries the common request metadata, the result type
 * inherits the funcCode/errorCode/message triple from GeneralErrorResponseResult, and
 * transactionId carries the reply's own payload.
 */
using System.Xml.Serialization;

namespace navonline
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
    public partial class ManageInvoiceResponse {
        
        /// <summary>
        /// Filled from the header element in the NTCA common namespace; it stays null when the
        /// reply has no such element.
        /// </summary>
        private ManageInvoiceResponseHeader headerField;
        
        private ManageInvoiceResponseResult resultField;
        
        private ManageInvoiceResponseSoftware softwareField;
        
        /// <summary>
        /// Read from the transactionId element as plain text with no format check, so the caller
        /// gets exactly the characters the reply held.
        /// </summary>
        private string transactionIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public ManageInvoiceResponseHeader header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public ManageInvoiceResponseResult result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        /// <summary>
        /// With no namespace override, the software element is matched in the class's own api
        /// namespace, not the common namespace used for header and result.
        /// </summary>
        public ManageInvoiceResponseSoftware software {
            get {
                return this.softwareField;
            }
            set {
                this.softwareField = value;
            }
        }
        
        public string transactionId {
            get {
                return this.transactionIdField;
            }
            set {
                this.transactionIdField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
    public partial class ManageInvoiceResponseHeader {
        
        /// <summary>
        /// All four header values are strings here, so timestamp and version text pass through
        /// unparsed. The token-exchange header uses DateTime and decimal instead, and there
        /// malformed text makes deserialization fail.
        /// </summary>
        private string requestIdField;
        
        private string timestampField;
        
        private string requestVersionField;
        
        private string headerVersionField;
        
        public string requestId {
            get {
                return this.requestIdField;
            }
            set {
                this.requestIdField = value;
            }
        }
        
        public string timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        public string requestVersion {
            get {
                return this.requestVersionField;
            }
            set {
                this.requestVersionField = value;
            }
        }
        
        public string headerVersion {
            get {
                return this.headerVersionField;
            }
            set {
                this.headerVersionField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class ManageInvoiceResponseResult : GeneralErrorResponseResult {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class ManageInvoiceResponseSoftware : QueryInvoiceCheckResponseSoftware {
    }
}
