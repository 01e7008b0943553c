/*
 * Declares six classes with no members, each marked Serializable and bound by XmlType to one
 * shared XML namespace, so XML serialization can name them as schema types even though they carry
 * no data.
 */
using System;
using System.Xml.Serialization;

// A NAV 2013-as számla séma típusai, amelyekre a zaradekok_tipus mezői hivatkoznak (a mezőiket semmi nem olvassa)
namespace szamlatipusok {
    /// <summary>
    /// With no fields or properties, serialization writes an instance as an empty element and reads
    /// back none of its content.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class termekdij_szerzes_atvallalas_tipus {
    }

    [Serializable]
    [XmlType(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class vissz_igeny_tipus {
    }

    [Serializable]
    [XmlType(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class csomszer_forg_hoz_tipus {
    }

    [Serializable]
    [XmlType(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class gazolaj_beszerz_tipus {
    }

    [Serializable]
    [XmlType(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class jov_eng_keresk_jov_ert_tipus {
    }

    [Serializable]
    [XmlType(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class beszallokartya_tipus {
    }
}
