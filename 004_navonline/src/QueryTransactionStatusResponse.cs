/*
 * Describes the XML reply to a transaction-status query for XmlSerializer as a nested tree.
 * QueryTransactionStatusResponse holds a header, a result, software and a processingResults
 * wrapper, and the wrapper holds a flat list of processingResult elements. Each processingResult
 * carries an index, an invoiceStatus string, two lists of validation messages and a compression
 * flag. The business-message type inherits from the technical-message type and adds nothing. Both
 * lists therefore expose the same validationResultCode, validationErrorCode and message fields and
 * differ only in the element name they are read from.
 */
using System.Xml.Serialization;

namespace navonline
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
    public partial class QueryTransactionStatusResponse {
        
        private QueryTransactionStatusResponseHeader headerField;
        
        private QueryTransactionStatusResponseResult resultField;
        
        private QueryTransactionStatusResponseSoftware softwareField;
        
        /// <summary>
        /// This is a wrapper object, not the list itself. Callers reach the results through
        /// processingResults.processingResult and must expect either level to be null when the
        /// reply leaves it out.
        /// </summary>
        private QueryTransactionStatusResponseProcessingResults processingResultsField;
        
        /// <summary>
        /// Header and result are read from the NTCA common namespace, while software and
        /// processingResults stay in the root's api namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public QueryTransactionStatusResponseHeader header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
        public QueryTransactionStatusResponseResult result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        public QueryTransactionStatusResponseSoftware software {
            get {
                return this.softwareField;
            }
            set {
                this.softwareField = value;
            }
        }
        
        /// <summary>
        /// Stays null when the reply carries no processingResults element, so check it before
        /// reading the array inside.
        /// </summary>
        public QueryTransactionStatusResponseProcessingResults processingResults {
            get {
                return this.processingResultsField;
            }
            set {
                this.processingResultsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
    public partial class QueryTransactionStatusResponseHeader {
        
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
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class QueryTransactionStatusResponseProcessingResultsProcessingResult {
        
        /// <summary>
        /// Because int is a value type, a processingResult without an index element reads as 0,
        /// which cannot be told apart from an explicit 0.
        /// </summary>
        private int indexField;
        
        /// <summary>
        /// Kept as free text; no enumeration limits which status values are accepted.
        /// </summary>
        private string invoiceStatusField;
        
        private QueryTransactionStatusResponseProcessingResultsProcessingResultTechnicalValidationMessages[] technicalValidationMessagesField;
        
        private QueryTransactionStatusResponseProcessingResultsProcessingResultBusinessValidationMessages[] businessValidationMessagesField;
        
        /// <summary>
        /// Also a value type, so this reads as false when the element is absent.
        /// </summary>
        private bool compressedContentIndicatorField;
        
        public int index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
        
        public string invoiceStatus {
            get {
                return this.invoiceStatusField;
            }
            set {
                this.invoiceStatusField = value;
            }
        }
        
        /// <summary>
        /// With XmlElementAttribute and no wrapper, each technicalValidationMessages element sits
        /// directly under processingResult and becomes one array entry, in document order. When
        /// none are present the array can stay null rather than empty.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("technicalValidationMessages")]
        public QueryTransactionStatusResponseProcessingResultsProcessingResultTechnicalValidationMessages[] technicalValidationMessages {
            get {
                return this.technicalValidationMessagesField;
            }
            set {
                this.technicalValidationMessagesField = value;
            }
        }
        
        /// <summary>
        /// Uses the same flat mapping for businessValidationMessages. Its entry type only renames
        /// the technical one, so code written against the base type can handle both arrays.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("businessValidationMessages")]
        public QueryTransactionStatusResponseProcessingResultsProcessingResultBusinessValidationMessages[] businessValidationMessages {
            get {
                return this.businessValidationMessagesField;
            }
            set {
                this.businessValidationMessagesField = value;
            }
        }
        
        public bool compressedContentIndicator {
            get {
                return this.compressedContentIndicatorField;
            }
            set {
                this.compressedContentIndicatorField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class QueryTransactionStatusResponseProcessingResultsProcessingResultTechnicalValidationMessages {
        
        /// <summary>
        /// All three values are plain strings. This class is also the base of the business-message
        /// and schema-validation message types, so a field added here appears in all three.
        /// </summary>
        private string validationResultCodeField;
        
        private string validationErrorCodeField;
        
        private string messageField;
        
        public string validationResultCode {
            get {
                return this.validationResultCodeField;
            }
            set {
                this.validationResultCodeField = value;
            }
        }
        
        public string validationErrorCode {
            get {
                return this.validationErrorCodeField;
            }
            set {
                this.validationErrorCodeField = value;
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
    public partial class QueryTransactionStatusResponseResult : GeneralErrorResponseResult {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class QueryTransactionStatusResponseSoftware : QueryInvoiceCheckResponseSoftware {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class QueryTransactionStatusResponseProcessingResults {
        
        /// <summary>
        /// Maps repeated processingResult children to array entries in document order. It is an
        /// auto-property but serializes the same way as the field-backed properties elsewhere.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("processingResult")]
        public QueryTransactionStatusResponseProcessingResultsProcessingResult[] processingResult { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
    public partial class QueryTransactionStatusResponseProcessingResultsProcessingResultBusinessValidationMessages : QueryTransactionStatusResponseProcessingResultsProcessingResultTechnicalValidationMessages {
    }
}
