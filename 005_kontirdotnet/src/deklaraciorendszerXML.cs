/*
 * Maps, for XmlSerializer, an XML document whose root element apeh_apvvars, in no namespace, holds
 * repeated var elements, each carrying key and value attributes. Deserializing fills
 * apeh_apvvars.var with one apeh_apvvarsVar per var element, in document order. Serializing writes
 * them back the same way. Every property only reads or writes its backing field.
 */
namespace kontirdotnet {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class apeh_apvvars {
        
        private apeh_apvvarsVar[] varField;
        
        /// <summary>
        /// Each var element sits directly under the root with no wrapping array element, so var
        /// elsewhere in the tree is not picked up.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("var")]
        public apeh_apvvarsVar[] var {
            // NoInlining only stops the JIT from inlining this accessor; what gets serialized is
            // unaffected.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.varField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.varField = value;
            }
        }
    }
    
    /// <summary>
    /// AnonymousType=true keeps this type's name out of the XML, so it appears only as the content
    /// of var elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class apeh_apvvarsVar {
        
        private string keyField;
        
        private string valueField;
        
        /// <summary>
        /// Read from an attribute of var, not a child element; if the attribute is missing, the
        /// property stays null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.keyField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.valueField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.valueField = value;
            }
        }
    }
}
