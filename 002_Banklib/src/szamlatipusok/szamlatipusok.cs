using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// Ez a forráskód az xsd által lett automatikusan generálva, 4.0.30319.33440 verzióban.
#pragma warning disable 1591

namespace szamlatipusok {
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class zaradekok_tipus {
        
        private bool penzforgelszField;
        
        private bool penzforgelszFieldSpecified;
        
        private bool onszamlaField;
        
        private bool onszamlaFieldSpecified;
        
        private bool ford_adoField;
        
        private bool ford_adoFieldSpecified;
        
        private bool adoment_hivField;
        
        private bool adoment_hivFieldSpecified;
        
        private kulonb_szer_szab_tipus kulonb_szer_szabField;
        
        private bool kulonb_szer_szabFieldSpecified;
        
        private decimal termekdij_szlas_atvallalasField;
        
        private bool termekdij_szlas_atvallalasFieldSpecified;
        
        private termekdij_szerzes_atvallalas_tipus termekdij_szerzes_atvallalasField;
        
        private vissz_igeny_tipus vissz_igenyField;
        
        private csomszer_forg_hoz_tipus csomszer_forg_hozField;
        
        private decimal reklam_papirField;
        
        private bool reklam_papirFieldSpecified;
        
        private decimal energia_adoField;
        
        private bool energia_adoFieldSpecified;
        
        private bool netaField;
        
        private bool netaFieldSpecified;
        
        private string ahkField;
        
        private decimal csomagk_jovedeki_adoField;
        
        private bool csomagk_jovedeki_adoFieldSpecified;
        
        private bool jovedeki_vamtarifaField;
        
        private bool jovedeki_vamtarifaFieldSpecified;
        
        private decimal eng_import_adoField;
        
        private bool eng_import_adoFieldSpecified;
        
        private gazolaj_beszerz_tipus gazolaj_beszerzField;
        
        private bool jov_eng_kerField;
        
        private bool jov_eng_kerFieldSpecified;
        
        private jov_eng_keresk_jov_ert_tipus jov_eng_keresk_jov_ertField;
        
        private bool jov_eng_keresk_szlaField;
        
        private bool jov_eng_keresk_szlaFieldSpecified;
        
        private bool nem_jov_eng_keresk_szlaField;
        
        private bool nem_jov_eng_keresk_szlaFieldSpecified;
        
        private bool import_vamtarifaField;
        
        private bool import_vamtarifaFieldSpecified;
        
        private decimal betet_dijField;
        
        private bool betet_dijFieldSpecified;
        
        private decimal rezsicsokkentesField;
        
        private bool rezsicsokkentesFieldSpecified;
        
        private beszallokartya_tipus beszallokartyaField;
        
        public bool penzforgelsz {
            get {
                return this.penzforgelszField;
            }
            set {
                this.penzforgelszField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool penzforgelszSpecified {
            get {
                return this.penzforgelszFieldSpecified;
            }
            set {
                this.penzforgelszFieldSpecified = value;
            }
        }
        
        public bool onszamla {
            get {
                return this.onszamlaField;
            }
            set {
                this.onszamlaField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool onszamlaSpecified {
            get {
                return this.onszamlaFieldSpecified;
            }
            set {
                this.onszamlaFieldSpecified = value;
            }
        }
        
        public bool ford_ado {
            get {
                return this.ford_adoField;
            }
            set {
                this.ford_adoField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool ford_adoSpecified {
            get {
                return this.ford_adoFieldSpecified;
            }
            set {
                this.ford_adoFieldSpecified = value;
            }
        }
        
        public bool adoment_hiv {
            get {
                return this.adoment_hivField;
            }
            set {
                this.adoment_hivField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool adoment_hivSpecified {
            get {
                return this.adoment_hivFieldSpecified;
            }
            set {
                this.adoment_hivFieldSpecified = value;
            }
        }
        
        public kulonb_szer_szab_tipus kulonb_szer_szab {
            get {
                return this.kulonb_szer_szabField;
            }
            set {
                this.kulonb_szer_szabField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool kulonb_szer_szabSpecified {
            get {
                return this.kulonb_szer_szabFieldSpecified;
            }
            set {
                this.kulonb_szer_szabFieldSpecified = value;
            }
        }
        
        public decimal termekdij_szlas_atvallalas {
            get {
                return this.termekdij_szlas_atvallalasField;
            }
            set {
                this.termekdij_szlas_atvallalasField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool termekdij_szlas_atvallalasSpecified {
            get {
                return this.termekdij_szlas_atvallalasFieldSpecified;
            }
            set {
                this.termekdij_szlas_atvallalasFieldSpecified = value;
            }
        }
        
        public termekdij_szerzes_atvallalas_tipus termekdij_szerzes_atvallalas {
            get {
                return this.termekdij_szerzes_atvallalasField;
            }
            set {
                this.termekdij_szerzes_atvallalasField = value;
            }
        }
        
        public vissz_igeny_tipus vissz_igeny {
            get {
                return this.vissz_igenyField;
            }
            set {
                this.vissz_igenyField = value;
            }
        }
        
        public csomszer_forg_hoz_tipus csomszer_forg_hoz {
            get {
                return this.csomszer_forg_hozField;
            }
            set {
                this.csomszer_forg_hozField = value;
            }
        }
        
        public decimal reklam_papir {
            get {
                return this.reklam_papirField;
            }
            set {
                this.reklam_papirField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool reklam_papirSpecified {
            get {
                return this.reklam_papirFieldSpecified;
            }
            set {
                this.reklam_papirFieldSpecified = value;
            }
        }
        
        public decimal energia_ado {
            get {
                return this.energia_adoField;
            }
            set {
                this.energia_adoField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool energia_adoSpecified {
            get {
                return this.energia_adoFieldSpecified;
            }
            set {
                this.energia_adoFieldSpecified = value;
            }
        }
        
        public bool neta {
            get {
                return this.netaField;
            }
            set {
                this.netaField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool netaSpecified {
            get {
                return this.netaFieldSpecified;
            }
            set {
                this.netaFieldSpecified = value;
            }
        }
        
        public string ahk {
            get {
                return this.ahkField;
            }
            set {
                this.ahkField = value;
            }
        }
        
        public decimal csomagk_jovedeki_ado {
            get {
                return this.csomagk_jovedeki_adoField;
            }
            set {
                this.csomagk_jovedeki_adoField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool csomagk_jovedeki_adoSpecified {
            get {
                return this.csomagk_jovedeki_adoFieldSpecified;
            }
            set {
                this.csomagk_jovedeki_adoFieldSpecified = value;
            }
        }
        
        public bool jovedeki_vamtarifa {
            get {
                return this.jovedeki_vamtarifaField;
            }
            set {
                this.jovedeki_vamtarifaField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool jovedeki_vamtarifaSpecified {
            get {
                return this.jovedeki_vamtarifaFieldSpecified;
            }
            set {
                this.jovedeki_vamtarifaFieldSpecified = value;
            }
        }
        
        public decimal eng_import_ado {
            get {
                return this.eng_import_adoField;
            }
            set {
                this.eng_import_adoField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool eng_import_adoSpecified {
            get {
                return this.eng_import_adoFieldSpecified;
            }
            set {
                this.eng_import_adoFieldSpecified = value;
            }
        }
        
        public gazolaj_beszerz_tipus gazolaj_beszerz {
            get {
                return this.gazolaj_beszerzField;
            }
            set {
                this.gazolaj_beszerzField = value;
            }
        }
        
        public bool jov_eng_ker {
            get {
                return this.jov_eng_kerField;
            }
            set {
                this.jov_eng_kerField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool jov_eng_kerSpecified {
            get {
                return this.jov_eng_kerFieldSpecified;
            }
            set {
                this.jov_eng_kerFieldSpecified = value;
            }
        }
        
        public jov_eng_keresk_jov_ert_tipus jov_eng_keresk_jov_ert {
            get {
                return this.jov_eng_keresk_jov_ertField;
            }
            set {
                this.jov_eng_keresk_jov_ertField = value;
            }
        }
        
        public bool jov_eng_keresk_szla {
            get {
                return this.jov_eng_keresk_szlaField;
            }
            set {
                this.jov_eng_keresk_szlaField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool jov_eng_keresk_szlaSpecified {
            get {
                return this.jov_eng_keresk_szlaFieldSpecified;
            }
            set {
                this.jov_eng_keresk_szlaFieldSpecified = value;
            }
        }
        
        public bool nem_jov_eng_keresk_szla {
            get {
                return this.nem_jov_eng_keresk_szlaField;
            }
            set {
                this.nem_jov_eng_keresk_szlaField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool nem_jov_eng_keresk_szlaSpecified {
            get {
                return this.nem_jov_eng_keresk_szlaFieldSpecified;
            }
            set {
                this.nem_jov_eng_keresk_szlaFieldSpecified = value;
            }
        }
        
        public bool import_vamtarifa {
            get {
                return this.import_vamtarifaField;
            }
            set {
                this.import_vamtarifaField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool import_vamtarifaSpecified {
            get {
                return this.import_vamtarifaFieldSpecified;
            }
            set {
                this.import_vamtarifaFieldSpecified = value;
            }
        }
        
        public decimal betet_dij {
            get {
                return this.betet_dijField;
            }
            set {
                this.betet_dijField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool betet_dijSpecified {
            get {
                return this.betet_dijFieldSpecified;
            }
            set {
                this.betet_dijFieldSpecified = value;
            }
        }
        
        public decimal rezsicsokkentes {
            get {
                return this.rezsicsokkentesField;
            }
            set {
                this.rezsicsokkentesField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool rezsicsokkentesSpecified {
            get {
                return this.rezsicsokkentesFieldSpecified;
            }
            set {
                this.rezsicsokkentesFieldSpecified = value;
            }
        }
        
        public beszallokartya_tipus beszallokartya {
            get {
                return this.beszallokartyaField;
            }
            set {
                this.beszallokartyaField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class gyujto_szla_tipus {
        
        private string gyujtocsopo_osszField;
        
        private decimal gyujtocsopo_nosszField;
        
        private decimal gyujtocsopo_bosszField;
        
        public string gyujtocsopo_ossz {
            get {
                return this.gyujtocsopo_osszField;
            }
            set {
                this.gyujtocsopo_osszField = value;
            }
        }
        
        public decimal gyujtocsopo_nossz {
            get {
                return this.gyujtocsopo_nosszField;
            }
            set {
                this.gyujtocsopo_nosszField = value;
            }
        }
        
        public decimal gyujtocsopo_bossz {
            get {
                return this.gyujtocsopo_bosszField;
            }
            set {
                this.gyujtocsopo_bosszField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class modosito_szla_tipus {
        
        private string eredeti_sorszamField;
        
        public string eredeti_sorszam {
            get {
                return this.eredeti_sorszamField;
            }
            set {
                this.eredeti_sorszamField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class asvanyolaj_tipus {
        
        private decimal homersekletField;
        
        private bool homersekletFieldSpecified;
        
        private decimal tomegField;
        
        private bool tomegFieldSpecified;
        
        private string tomeg_mertField;
        
        private decimal surusegField;
        
        private bool surusegFieldSpecified;
        
        private string suruseg_mertField;
        
        private decimal terfogatField;
        
        private bool terfogatFieldSpecified;
        
        private string terfogat_mertField;
        
        private string minosegField;
        
        private string tanusitasField;
        
        public decimal homerseklet {
            get {
                return this.homersekletField;
            }
            set {
                this.homersekletField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool homersekletSpecified {
            get {
                return this.homersekletFieldSpecified;
            }
            set {
                this.homersekletFieldSpecified = value;
            }
        }
        
        public decimal tomeg {
            get {
                return this.tomegField;
            }
            set {
                this.tomegField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool tomegSpecified {
            get {
                return this.tomegFieldSpecified;
            }
            set {
                this.tomegFieldSpecified = value;
            }
        }
        
        public string tomeg_mert {
            get {
                return this.tomeg_mertField;
            }
            set {
                this.tomeg_mertField = value;
            }
        }
        
        public decimal suruseg {
            get {
                return this.surusegField;
            }
            set {
                this.surusegField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool surusegSpecified {
            get {
                return this.surusegFieldSpecified;
            }
            set {
                this.surusegFieldSpecified = value;
            }
        }
        
        public string suruseg_mert {
            get {
                return this.suruseg_mertField;
            }
            set {
                this.suruseg_mertField = value;
            }
        }
        
        public decimal terfogat {
            get {
                return this.terfogatField;
            }
            set {
                this.terfogatField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool terfogatSpecified {
            get {
                return this.terfogatFieldSpecified;
            }
            set {
                this.terfogatFieldSpecified = value;
            }
        }
        
        public string terfogat_mert {
            get {
                return this.terfogat_mertField;
            }
            set {
                this.terfogat_mertField = value;
            }
        }
        
        public string minoseg {
            get {
                return this.minosegField;
            }
            set {
                this.minosegField = value;
            }
        }
        
        public string tanusitas {
            get {
                return this.tanusitasField;
            }
            set {
                this.tanusitasField = value;
            }
        }
    }
}

#pragma warning restore 1591
