using System;
using System.Reflection;

namespace kontirdotnet
{
	// az alaplista képletének kiértékeléséhez a lista adatai: a tétel rendelésfeje és a lista adatkapcsolata
	public class FormulaEvalData
	{
		public int rendkod;
		public kontirdataEntities cn;
	}

	// az akkpb képletének egy változója: a képlet tétele, a változó neve és értéke (null: nincs ilyen változó)
	public class AkkpbFormulaVarValue
	{
		public akkpb tetel;
		public FormulaEvalData adat;
		public string nev;
		public object ertek;
	}

	// a képlet kiértékelésének indító (trigger) paraméterei; az alaplista nem állít be belőlük semmit
	public class INITriggerParams
	{
	}

	public partial class kontirdataprovider
	{
		// a lista cellájának szövege: üres, ha nincs adat
		public string ParseData(string adat)
		{
			return adat == null ? string.Empty : adat.Trim();
		}

		// a dátum egész napra kerekítve (az idő része nélkül)
		public DateTime DateTimeKerek(DateTime datum)
		{
			return datum.Date;
		}

		public INITriggerParams GetINITrggerParamsVar()
		{
			return new INITriggerParams();
		}

		// a képlet változója (AkkpbFormulaVarValue) a tétel azonos nevű tulajdonságának vagy mezőjének értékét kapja
		public AkkpbFormulaVarValue FormulaCallBack(object valtozo)
		{
			AkkpbFormulaVarValue v = (AkkpbFormulaVarValue)valtozo;
			BindingFlags bf = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
			PropertyInfo p = typeof(akkpb).GetProperty(v.nev, bf);
			FieldInfo f = typeof(akkpb).GetField(v.nev, bf);
			v.ertek = v.tetel == null ? null : p != null ? p.GetValue(v.tetel) : f?.GetValue(v.tetel);
			return v;
		}
	}
}
