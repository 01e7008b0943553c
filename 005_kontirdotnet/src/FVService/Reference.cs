/*
 * Defines the data and message types this program exchanges with a remote WCF service. The three
 * DataContract classes (AviableNewsRequest, AviableResponse, AviableNewsInfoResponse) mark every
 * member optional and keep unrecognised incoming elements in ExtensionData. Their setters raise
 * PropertyChanged only when the new value differs from the stored one. The three MessageContract
 * classes (DownloadRequest, RemoteFileInfo, FrissitInfoResponse) are plain public fields, each
 * mapped to a SOAP body member or header. No state is shared between types: each instance holds
 * its own values and its own handler list.
 */
namespace kontirdotnet.FVService {
    /// <summary>
    /// Serializable lets the type also go through the runtime's formatter-based serialization
    /// alongside the DataContractSerializer, which is why the fields below carry NonSerialized and
    /// OptionalField markers.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AviableNewsRequest", Namespace="http://schemas.datacontract.org/2004/07/FrissitVedService")]
    public class AviableNewsRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Marked NonSerialized so formatter-based serialization skips it; the
        /// DataContractSerializer reaches this store through the ExtensionData property instead.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets a formatter stream that lacks this field still deserialize, leaving
        /// the default value, DateTime.MinValue for this member.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DatumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PrgKodField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RegkodMd5Field;
        
        /// <summary>
        /// Backing delegate for PropertyChanged; null means no subscribers. It is only replaced
        /// through the compare-and-swap loops below, never changed in place, because delegates are
        /// immutable.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
        /// <summary>
        /// When reading, the DataContractSerializer puts any elements it cannot map to a DataMember
        /// here and writes them back when serializing, so data the service adds survives a round
        /// trip through this object.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Datum {
            get {
                return this.DatumField;
            }
            set {
                // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                // instant with a different Kind (Utc versus Local, same tick count) is treated as
                // no change: the field keeps its old Kind and no event fires.
                if ((this.DatumField.Equals(value) != true)) {
                    this.DatumField = value;
                    this.RaisePropertyChanged("Datum");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PrgKod {
            get {
                return this.PrgKodField;
            }
            set {
                // Value comparison: setting PrgKod to 7 when it already holds 7 stores nothing and
                // raises no event; 7 to 8 stores and raises "PrgKod".
                if ((this.PrgKodField.Equals(value) != true)) {
                    this.PrgKodField = value;
                    this.RaisePropertyChanged("PrgKod");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RegkodMd5 {
            get {
                return this.RegkodMd5Field;
            }
            set {
                // Compares references, not string contents, so an equal string held in a different
                // instance still counts as a change and raises the event; only the very same
                // instance, or null over null, is skipped.
                if ((object.ReferenceEquals(this.RegkodMd5Field, value) != true)) {
                    this.RegkodMd5Field = value;
                    this.RaisePropertyChanged("RegkodMd5");
                }
            }
        }
        
        /// <summary>
        /// Explicit accessors make subscribe and unsubscribe lock-free and thread-safe for
        /// concurrent callers of add and remove on the same instance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent2;
                // Snapshot of the current handler list; the loop builds a new list from it and
                // retries if another thread changes the field first.
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent3 = this.PropertyChangedEvent;
                do {
                    PropertyChangedEvent2 = PropertyChangedEvent3;
                    // Combine returns a new delegate containing the old handlers plus value;
                    // combining with a null list just yields value.
                    System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent4 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(PropertyChangedEvent2, value)));
                    // CompareExchange stores the new list only if the field still equals the
                    // snapshot and returns what it found. If another thread replaced the list
                    // meanwhile, the returned value differs from the snapshot, so the loop
                    // recombines from it and no subscription is lost.
                    PropertyChangedEvent3 = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChangedEvent4, PropertyChangedEvent2);
                } while ((object)PropertyChangedEvent3 != PropertyChangedEvent2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent2;
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent3 = this.PropertyChangedEvent;
                do {
                    PropertyChangedEvent2 = PropertyChangedEvent3;
                    // Remove drops the last occurrence of value from the list. If value is not
                    // subscribed, the same list comes back and the swap rewrites an identical
                    // value. Removing the only handler yields null.
                    System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent4 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(PropertyChangedEvent2, value)));
                    PropertyChangedEvent3 = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChangedEvent4, PropertyChangedEvent2);
                } while ((object)PropertyChangedEvent3 != PropertyChangedEvent2);
            }
        }
        
        /// <summary>
        /// Copies the field to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Same optional-member, change-notifying pattern as AviableNewsRequest, carrying two integers.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AviableResponse", Namespace="http://schemas.datacontract.org/2004/07/FrissitVedService")]
    public class AviableResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Defaults to 0 when the element is absent from the incoming message, since the member is
        /// optional.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int HirlevelDbField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatusField;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int HirlevelDb {
            get {
                return this.HirlevelDbField;
            }
            set {
                // An unchanged count, for example 3 assigned over 3, raises nothing, so listeners
                // see only real changes.
                if ((this.HirlevelDbField.Equals(value) != true)) {
                    this.HirlevelDbField = value;
                    this.RaisePropertyChanged("HirlevelDb");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Status {
            get {
                return this.StatusField;
            }
            set {
                // Status follows the same rule: only a different integer triggers "Status".
                if ((this.StatusField.Equals(value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }
        
        /// <summary>
        /// Same compare-and-swap subscription as in AviableNewsRequest; this class keeps a separate
        /// handler list.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent2;
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent3 = this.PropertyChangedEvent;
                do {
                    PropertyChangedEvent2 = PropertyChangedEvent3;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent4 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(PropertyChangedEvent2, value)));
                    PropertyChangedEvent3 = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChangedEvent4, PropertyChangedEvent2);
                } while ((object)PropertyChangedEvent3 != PropertyChangedEvent2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent2;
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent3 = this.PropertyChangedEvent;
                do {
                    PropertyChangedEvent2 = PropertyChangedEvent3;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent4 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(PropertyChangedEvent2, value)));
                    PropertyChangedEvent3 = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChangedEvent4, PropertyChangedEvent2);
                } while ((object)PropertyChangedEvent3 != PropertyChangedEvent2);
            }
        }
        
        /// <summary>
        /// Invokes a local copy of the handler list, so concurrent unsubscribes cannot null it
        /// mid-call.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Carries four optional members: an integer, a DateTime and two strings; setters notify on
    /// change as in the classes above.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AviableNewsInfoResponse", Namespace="http://schemas.datacontract.org/2004/07/FrissitVedService")]
    public class AviableNewsInfoResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int HirlevelAzonField;
        
        /// <summary>
        /// Absent in the message means DateTime.MinValue here, which cannot be told apart from a
        /// sent MinValue.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime HirlevelDatField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HirlevelSubjectField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HirlevelSzovegField;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int HirlevelAzon {
            get {
                return this.HirlevelAzonField;
            }
            set {
                if ((this.HirlevelAzonField.Equals(value) != true)) {
                    this.HirlevelAzonField = value;
                    this.RaisePropertyChanged("HirlevelAzon");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime HirlevelDat {
            get {
                return this.HirlevelDatField;
            }
            set {
                // DateTime equality ignores Kind here too, so a Kind-only difference is not stored
                // and raises no event.
                if ((this.HirlevelDatField.Equals(value) != true)) {
                    this.HirlevelDatField = value;
                    this.RaisePropertyChanged("HirlevelDat");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string HirlevelSubject {
            get {
                return this.HirlevelSubjectField;
            }
            set {
                // Reference comparison: a deserialized string is normally a new instance, so
                // reassigning equal text from another message still fires "HirlevelSubject".
                if ((object.ReferenceEquals(this.HirlevelSubjectField, value) != true)) {
                    this.HirlevelSubjectField = value;
                    this.RaisePropertyChanged("HirlevelSubject");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string HirlevelSzoveg {
            get {
                return this.HirlevelSzovegField;
            }
            set {
                // Same reference check as HirlevelSubject; assigning null over a non-null text
                // counts as a change and raises the event.
                if ((object.ReferenceEquals(this.HirlevelSzovegField, value) != true)) {
                    this.HirlevelSzovegField = value;
                    this.RaisePropertyChanged("HirlevelSzoveg");
                }
            }
        }
        
        /// <summary>
        /// Lock-free add and remove, identical in behaviour to the accessors of the other two data
        /// classes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent2;
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent3 = this.PropertyChangedEvent;
                do {
                    PropertyChangedEvent2 = PropertyChangedEvent3;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent4 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(PropertyChangedEvent2, value)));
                    PropertyChangedEvent3 = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChangedEvent4, PropertyChangedEvent2);
                } while ((object)PropertyChangedEvent3 != PropertyChangedEvent2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent2;
                System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent3 = this.PropertyChangedEvent;
                do {
                    PropertyChangedEvent2 = PropertyChangedEvent3;
                    System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent4 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(PropertyChangedEvent2, value)));
                    PropertyChangedEvent3 = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, PropertyChangedEvent4, PropertyChangedEvent2);
                } while ((object)PropertyChangedEvent3 != PropertyChangedEvent2);
            }
        }
        
        /// <summary>
        /// Raising with no subscribers is a no-op.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// IsWrapped puts all body members inside one DownloadRequest element; the Order values 0 to 5
    /// fix the element sequence on the wire, so renumbering them changes the message shape the
    /// service receives.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="DownloadRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public class DownloadRequest {
        
        /// <summary>
        /// Nullable, so the caller may leave it unset; every other member always carries a value, 0
        /// for the numbers and null for RegkodMd5 if not assigned.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Nullable<System.DateTime> DateD2;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int Ev;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int Licenszkod;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public int PrgKod;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string RegkodMd5;
        
        /// <summary>
        /// A 16-bit integer, so values outside -32768..32767 must be narrowed by the caller before
        /// assignment.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public short Tipus;
        
        /// <summary>
        /// Parameterless form used when the framework builds the message during deserialization;
        /// all fields start at their defaults.
        /// </summary>
        public DownloadRequest() {
        }
        
        /// <summary>
        /// Parameter names equal the field names, so each assignment needs the this qualifier to
        /// write the field rather than reassign the parameter.
        /// </summary>
        public DownloadRequest(System.Nullable<System.DateTime> DateD2, int Ev, int Licenszkod, int PrgKod, string RegkodMd5, short Tipus) {
            this.DateD2 = DateD2;
            this.Ev = Ev;
            this.Licenszkod = Licenszkod;
            this.PrgKod = PrgKod;
            this.RegkodMd5 = RegkodMd5;
            this.Tipus = Tipus;
        }
    }
    
    /// <summary>
    /// The stream is the only body member and the scalar values travel as SOAP headers, which lets
    /// the body be read as a stream rather than buffered as a whole.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="RemoteFileInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public class RemoteFileInfo {
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string FileName;
        
        /// <summary>
        /// Length is a double rather than an integer type, so a caller comparing it with a byte
        /// count needs a conversion.
        /// </summary>
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public double Length;
        
        /// <summary>
        /// Status is a plain header integer; its meaning is decided by the service, not by this
        /// type.
        /// </summary>
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int Status;
        
        /// <summary>
        /// Read sequentially from the message body; whoever receives the object must read it to the
        /// end and dispose it.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream FileByteStream;
        
        /// <summary>
        /// Used by the framework when materialising an incoming message; FileByteStream is null
        /// until it is assigned.
        /// </summary>
        public RemoteFileInfo() {
        }
        
        /// <summary>
        /// Fills headers and body in one step for a caller building the message by hand.
        /// </summary>
        public RemoteFileInfo(string FileName, double Length, int Status, System.IO.Stream FileByteStream) {
            this.FileName = FileName;
            this.Length = Length;
            this.Status = Status;
            this.FileByteStream = FileByteStream;
        }
    }
    
    /// <summary>
    /// Three scalar results go in headers and the text alone forms the wrapped body element.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="FrissitInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public class FrissitInfoResponse {
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public double Length;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int Status;
        
        /// <summary>
        /// Not nullable, unlike DateD2 in DownloadRequest, so a missing date still reads as
        /// DateTime.MinValue.
        /// </summary>
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public System.DateTime UtolsoFrissitDat;
        
        /// <summary>
        /// The only body member, at Order 0, inside the FrissitInfoResponse wrapper element.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string FrissitesSzoveg;
        
        public FrissitInfoResponse() {
        }
        
        /// <summary>
        /// Assigns each header and the body text in declaration order; none of the arguments is
        /// checked.
        /// </summary>
        public FrissitInfoResponse(double Length, int Status, System.DateTime UtolsoFrissitDat, string FrissitesSzoveg) {
            this.Length = Length;
            this.Status = Status;
            this.UtolsoFrissitDat = UtolsoFrissitDat;
            this.FrissitesSzoveg = FrissitesSzoveg;
        }
    }
}
