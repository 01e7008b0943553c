/*
 * Looks up partner data beyond the plain by-id read. It covers the primary partner group of a
 * partner, the NAV_EInvoiceID value kept as XML inside partner.param, a name search for a popup
 * list, and two ways of finding an existing partner's id from an incoming partner record. The
 * e-invoice helpers treat an empty param as an empty NAV_EInvoice_Info element and read or write
 * its NAV_EInvoiceID child; the write path stores the whole document back into param. The two
 * finders return 0 when nothing matches and swallow exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Xml;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
using Ionic.Zip;
using System.Windows.Forms;
using System.Data.Entity.Core.Objects;
using System.Windows;
using kontirdotnet;

namespace kontirdotnet
{
	public partial class kontirdataprovider
	{
		/// <summary>
		/// Finds the pcsoptip of the group in which the partner has a pcsop row with prim == 1 and
		/// copies it into adat. pcstipid stays 0 when the partner has no primary group, and with
		/// several primary rows the last one read wins. Returns false only on an exception.
		/// </summary>
		bool EgyPartnercsoportkiolvas(kontirdataEntities wkdcx, int partnerid, ref pcsoptip adat)
		{
			try
			{
				adat.pcstipid = 0;

				var d =
				from a in wkdc.pcsop
				from b in wkdc.pcsoptip
				where a.pcstipid == b.pcstipid && a.partnerid == partnerid && a.prim == 1
				select b;

				foreach (var k in d)
				{
					adat.engforg = k.engforg;
					adat.engi = k.engi;
					adat.engpartner = k.engpartner;
					adat.engtermek = k.engtermek;
					adat.pcsnev = k.pcsnev;
					adat.pcstipid = k.pcstipid;
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Loads the partner into padat through Egypartnerkiolvas, so the caller receives the full
		/// partner as well, then returns the NAV_EInvoiceID text from its param XML, or an empty
		/// string when that element is absent.
		/// </summary>
		public string EgyPartnerESzamlaidkiolvas(int id, ref partner padat)
		{
			string param = string.Empty;
			Egypartnerkiolvas(wkdc, id, ref padat);

			param = padat.param;
			// A null or empty param is replaced by an empty root element, so the lookup below
			// finds no child and the result is an empty string.
			if (string.IsNullOrEmpty(param)) param = "<NAV_EInvoice_Info/>";

			XmlDocument x = strproc.StrToXmlDocument(param);
			XmlNode z = x.SelectSingleNode("/NAV_EInvoice_Info/NAV_EInvoiceID");
			if (z != null)
			{
				param = z.InnerText;
			}
			else
			{
				param = string.Empty;
			}

			return param;
		}

		/// <summary>
		/// Gives the same result as the overload above without filling a partner object; an unknown
		/// id gives an empty string. Nothing here catches exceptions.
		/// </summary>
		public string EgyPartnerESzamlaidkiolvas(int id)
		{
			string p = string.Empty;

			var d =
				from a in wkdc.partner
				where a.partnerid == id
				select a;
			foreach (var k in d) p = k.param;
			if (string.IsNullOrEmpty(p)) p = "<NAV_EInvoice_Info/>";

			XmlDocument x = strproc.StrToXmlDocument(p);
			XmlNode z = x.SelectSingleNode("/NAV_EInvoice_Info/NAV_EInvoiceID");
			if (z != null)
			{
				p = z.InnerText;
			}
			else
			{
				p = string.Empty;
			}

			return p;
		}
		/// <summary>
		/// Stores eid as the NAV_EInvoiceID in the partner's param XML, replacing an existing value
		/// or appending a new child to the NAV_EInvoice_Info root. For example, an empty param with
		/// eid "X1" is saved as
		/// &lt;NAV_EInvoice_Info&gt;&lt;NAV_EInvoiceID&gt;X1&lt;/NAV_EInvoiceID&gt;&lt;/NAV_EInvoice_Info&gt;.
		/// Any exception returns false, for instance a param whose root is not NAV_EInvoice_Info.
		/// An unknown id still returns true.
		/// </summary>
		public bool EgyPartnerESzamlaidir(int id, string eid)
		{
			bool r = true;
			try
			{
				string p = string.Empty;
				var d =
					from a in wkdc.partner
					where a.partnerid == id
					select a;
				foreach (var k in d) p = k.param;
				if (string.IsNullOrEmpty(p)) p = "<NAV_EInvoice_Info/>";

				XmlDocument x = strproc.StrToXmlDocument(p);
				XmlNode z = x.SelectSingleNode("/NAV_EInvoice_Info/NAV_EInvoiceID");
				if (z != null)
				{
					z.InnerText = eid;
				}
				else
				{
					XmlNode x1 = x.SelectSingleNode("/NAV_EInvoice_Info");
					XmlNode z1 = x.CreateElement("NAV_EInvoiceID");
					z1.InnerText = eid;
					x1.AppendChild(z1);
				}

				var d1 =
					from a in wkdc.partner
					where a.partnerid == id
					select a;
				foreach (var k1 in d1)
				{
					k1.param = x.InnerXml;
				}

				wkdc.SaveChanges();
			}
			catch (Exception)
			{
				r = false;
			}
			return r;
		}
		/// <summary>
		/// Loads all partners into memory and keeps those whose upper-cased "nev1 nev2" contains
		/// every space-separated token of pnevlike, so an empty search matches everyone. Take runs
		/// before OrderBy: the first take matches in load order are kept and only those are sorted
		/// by nev1. An exception gives an empty list.
		/// </summary>
		public List<PartnerDisplay> PartnerPopupAdatok(string pnevlike, int take)
		{
			kontirdataEntities wkdcx = new kontirdataEntities(ConnString);
			List<PartnerDisplay> result = new List<PartnerDisplay>();
			if (pnevlike == null) pnevlike = string.Empty;
			string[] spv = pnevlike.Split(' ');
			object[] o = new object[spv.Length];

			try
			{
				var finds = pnevlike.ToUpper().Split(' ');

				var alls = from a in wkdc.partner select a;
				var all = alls.ToList();

				var n2 = all
					.Where(a => finds.All(at => (a.nev1.ToUpper() + " " + (a.nev2 ?? string.Empty).ToUpper()).Contains(at)))
						.Take(take)
					.OrderBy(a => a.nev1)
					.ToList();

				foreach (partner k in n2)
				{
					PartnerDisplay k1 = new PartnerDisplay();
					k1.nev = (k.nev1 + " " + k.nev2).Trim();
					k1.partnerid = k.partnerid;

					result.Add(k1);
				}
			}
			catch
			{
			}

			return result;
		}
		/// <summary>
		/// Returns the id of an existing partner matching adat's tax numbers, or 0; an exception
		/// returns whatever id had been found by then.
		/// </summary>
		public int PartnerkeresAdoszam(kontirdataEntities ent, partner adat)
		{
			int p = 0;
			var accdc = ent ?? wkdc;
			try
			{
				// The first eight characters must be digits, and the eighth must equal 10 minus
				// the weighted sum of the first seven (weights 9,7,3,1,9,7,3) mod 10, with 10 read
				// as 0. For example, "12345676" gives 9+14+9+4+45+42+21 = 144; 144 % 10 = 4, and
				// 10 − 4 = 6 matches the eighth digit.
				if (!string.IsNullOrWhiteSpace(adat.adoszam) && (adat.adoszam.Length >= 8))
				{
					string asz = adat.adoszam.SafeSubstring(0, 8);
					if (asz.All(char.IsDigit))
					{
						int t = (10 - ((Convert.ToInt32(asz.Substring(0, 1)) * 9) + (Convert.ToInt32(asz.Substring(1, 1)) * 7) + (Convert.ToInt32(asz.Substring(2, 1)) * 3) + Convert.ToInt32(asz.Substring(3, 1)) + Convert.ToInt32(asz.Substring(4, 1)) * 9 + Convert.ToInt32(asz.Substring(5, 1)) * 7 + Convert.ToInt32(asz.Substring(6, 1)) * 3) % 10);
						if (t == 10) t = 0;
						if (t == Convert.ToInt32(asz.Substring(7, 1)))
						{
							// A partner with megjelenik == 1 whose adoszam starts with those eight
							// digits is preferred; otherwise any partner with that prefix is used.
							var d = accdc.partner.FirstOrDefault(a => a.adoszam.StartsWith(asz) && a.megjelenik == 1);
							if (d != null)
							{
								p = d.partnerid;
							}
							else
							{
								var d1 = accdc.partner.FirstOrDefault(a => a.adoszam.StartsWith(asz));
								if (d1 != null)
								{
									p = d1.partnerid;
								}
							}
						}
					}
				}

				// Falls back to an exact euadoszam match when the tax number gave nothing, failed
				// the check or was too short.
				if (p == 0 && (!string.IsNullOrWhiteSpace(adat.euadoszam)))
				{
					var d = accdc.partner.FirstOrDefault(a => a.euadoszam == adat.euadoszam);
					if (d != null)
					{
						p = d.partnerid;
					}
				}

				return p;
			}
			catch
			{
				return p;
			}
		}
		/// <summary>
		/// Finds a partner whose nev1 and nev2 equal adat's ignoring case and whose adoszam equals
		/// adat's exactly. A null nev2 or adoszam on adat requires the stored value to be null or
		/// empty. The last match read wins, and 0 means no match or an exception.
		/// </summary>
		public int PartnerKeresXml(kontirdataEntities _wkdcx, partner adat)
		{
			int p = 0;
			var accdc = _wkdcx ?? wkdc;

			try
			{
				var d = accdc.partner.Where(a =>
						a.nev1.ToLower() == adat.nev1.ToLower() &&
						(adat.nev2 != null ? a.nev2.ToLower() == adat.nev2.ToLower() : string.IsNullOrEmpty(a.nev2)) &&
						(adat.adoszam != null ? a.adoszam == adat.adoszam : string.IsNullOrEmpty(a.adoszam))
					);
				foreach (var k in d)
				{
					p = k.partnerid;
				}

				return p;
			}
			catch
			{
				return p;
			}
		}


	}
}
