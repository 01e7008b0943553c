/*
 * Declares XmlSerializer mappings for the token-exchange reply and the general error reply. It
 * also defines GeneralErrorResponseResult, the funcCode/errorCode/message type that the result
 * classes of the other replies derive from. TokenExchangeResponse carries the encoded token and
 * its validity window as DateTime values, and its header parses timestamp and versions into
 * DateTime and decimal. GeneralErrorResponse is a separate root element holding only a result and
 * schema-validation messages. A reply with that root cannot be read through the
 * TokenExchangeResponse serializer, which rejects an unexpected root element.
 */
using System.Xml.Serialization;

namespace navonline
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
    public partial class TokenExchangeResponse {
        
        private TokenExchangeResponseHeader headerField;
        
        private TokenExchangeResponseResult resultField;
        
        private TokenExchangeResponseSoftware softwareField;
        
        /// <summary>
        /// Kept as the text of the element; nothing in these classes decodes it.
        /// </summary>
        private string encodedExchangeTokenField;
        
        /// <summary>
        /// A missing element leaves DateTime.MinValue, and malformed date text makes the whole
        /// deserialization fail instead of producing a value.
        /// </summary>
        private System.DateTime tokenValidityFromField;
        
        /// <summary>
        /// Follows the same rules as tokenValidityFrom; nothing here checks that this end lies
        /// after the start.
        /// </summary>
        private System.DateTime tokenValidityToField;
        
        /// <summary>
        /// Unlike the other replies' headers, this header type holds typed values, so its element
        /// must parse cleanly for the reply to load.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public TokenExchangeResponseHeader header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public TokenExchangeResponseResult result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        public TokenExchangeResponseSoftware software {
            get {
                return this.softwareField;
            }
            set {
                this.softwareField = value;
            }
        }
        
        public string encodedExchangeToken {
            get {
                return this.encodedExchangeTokenField;
            }
            set {
                this.encodedExchangeTokenField = value;
            }
        }
        
        public System.DateTime tokenValidityFrom {
            get {
                return this.tokenValidityFromField;
            }
            set {
                this.tokenValidityFromField = value;
            }
        }
        
        public System.DateTime tokenValidityTo {
            get {
                return this.tokenValidityToField;
            }
            set {
                this.tokenValidityToField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
    public partial class TokenExchangeResponseHeader {
        
        private string requestIdField;
        
        /// <summary>
        /// Typed as DateTime, so the timestamp must be valid xs:dateTime text or the reply fails to
        /// deserialize.
        /// </summary>
        private System.DateTime timestampField;
        
        /// <summary>
        /// The decimal type keeps version numbers with a fractional part exactly; an absent element
        /// reads as 0.
        /// </summary>
        private decimal requestVersionField;
        
        private decimal headerVersionField;
        
        public string requestId {
            get {
                return this.requestIdField;
            }
            set {
                this.requestIdField = value;
            }
        }
        
        public System.DateTime timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        public decimal requestVersion {
            get {
                return this.requestVersionField;
            }
            set {
                this.requestVersionField = value;
            }
        }
        
        public decimal headerVersion {
            get {
                return this.headerVersionField;
            }
            set {
                this.headerVersionField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
    public partial class GeneralErrorResponse {
        
        /// <summary>
        /// Read from the NTCA common namespace, matching the result element of the other replies.
        /// </summary>
        private GeneralErrorResponseResult resultField;
        
        /// <summary>
        /// A single object rather than an array, unlike the validation-message lists in
        /// processingResult. It gets the technical-message fields through inheritance.
        /// </summary>
        private GeneralErrorResponseSchemaValidationMessages schemaValidationMessagesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public GeneralErrorResponseResult result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        public GeneralErrorResponseSchemaValidationMessages schemaValidationMessages {
            get {
                return this.schemaValidationMessagesField;
            }
            set {
                this.schemaValidationMessagesField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
    public partial class GeneralErrorResponseResult {
        
        /// <summary>
        /// These three strings are the whole error payload for the result types derived from this
        /// class, which add no members of their own. None of them is parsed or validated.
        /// </summary>
        private string funcCodeField;
        
        private string errorCodeField;
        
        private string messageField;
        
        public string funcCode {
            get {
                return this.funcCodeField;
            }
            set {
                this.funcCodeField = value;
            }
        }
        
        public string errorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        public string message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class TokenExchangeResponseResult : GeneralErrorResponseResult {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class TokenExchangeResponseSoftware : QueryInvoiceCheckResponseSoftware {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class GeneralErrorResponseSchemaValidationMessages : QueryTransactionStatusResponseProcessingResultsProcessingResultTechnicalValidationMessages {
    }
}
