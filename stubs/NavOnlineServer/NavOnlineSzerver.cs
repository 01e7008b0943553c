// Stand-in for the NAV Online Számla 3.0 REST server (invoiceService/v3), which cannot be reached here:
// an HttpListener on 127.0.0.1 (free port) that the tests start and stop. It holds the invoices a test gives it,
// checks the technical user (login, SHA-512 password hash, tax number) and the SHA3-512 request signature,
// and answers queryInvoiceDigest (date range, direction, paging) and queryInvoiceData (base64, gzip when asked)
// with the API's XML; anything wrong gets a GeneralErrorResponse.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace NavOnlineServer
{
	public class NavOnlineSzerver : IDisposable
	{
		static readonly XNamespace Api = "http://schemas.nav.gov.hu/OSA/3.0/api";
		static readonly XNamespace Com = "http://schemas.nav.gov.hu/NTCA/1.0/common";

		class Szamla
		{
			public string Xml, Szam, Irany, Szallito, SzallitoNev, Kategoria, TrId, Verzio;
			public DateTime Kelt, Felvetel;
			public bool Gzip;
		}

		readonly HttpListener listener = new HttpListener();
		readonly List<Szamla> szamlak = new List<Szamla>();
		readonly string login, jelszoHash, adoszam, alairoKulcs;
		public int OldalMeret = 100;
		public string BaseUrl { get; }

		public NavOnlineSzerver(string login, string jelszo, string adoszam, string alairoKulcs)
		{
			this.login = login;
			this.adoszam = adoszam;
			this.alairoKulcs = alairoKulcs;
			using (var sha = System.Security.Cryptography.SHA512.Create())
				jelszoHash = Hexa(sha.ComputeHash(Encoding.UTF8.GetBytes(jelszo)));
			var tl = new TcpListener(IPAddress.Loopback, 0);
			tl.Start();
			int port = ((IPEndPoint)tl.LocalEndpoint).Port;
			tl.Stop();
			BaseUrl = "http://127.0.0.1:" + port + "/invoiceService/v3/";
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			new Thread(Fut) { IsBackground = true }.Start();
		}

		// A számla XML-je (2.0 vagy 3.0 data séma); az irány a felhasználó adószámából: eladó = OUTBOUND, vevő = INBOUND.
		public void SzamlaFelvesz(string invoiceXml, bool gzip = false)
		{
			var d = XDocument.Parse(invoiceXml);
			Func<XElement, string, string> elso = (e, n) => e?.Descendants().FirstOrDefault(x => x.Name.LocalName == n)?.Value;
			var sz = new Szamla { Xml = invoiceXml, Gzip = gzip, Felvetel = DateTime.UtcNow, TrId = "T" + (szamlak.Count + 1).ToString("D8") };
			sz.Szam = elso(d.Root, "invoiceNumber");
			sz.Kelt = DateTime.Parse(elso(d.Root, "invoiceIssueDate"));
			sz.Kategoria = elso(d.Root, "invoiceCategory");
			var szallito = d.Descendants().First(x => x.Name.LocalName == "supplierInfo");
			sz.Szallito = elso(szallito, "taxpayerId");
			sz.SzallitoNev = elso(szallito, "supplierName");
			string vevo = elso(d.Descendants().FirstOrDefault(x => x.Name.LocalName == "customerInfo"), "taxpayerId");
			sz.Irany = sz.Szallito == adoszam ? "OUTBOUND" : vevo == adoszam ? "INBOUND" : null;
			sz.Verzio = d.Root.Name.NamespaceName.Contains("/3.0/") ? "3.0" : "2.0";
			lock (szamlak) szamlak.Add(sz);
		}

		void Fut()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; }
				try { Kiszolgal(ctx); }
				catch (Exception e) { Valaszol(ctx, 500, Hiba(null, "OPERATION_FAILED", e.Message)); }
			}
		}

		void Kiszolgal(HttpListenerContext ctx)
		{
			string muvelet = ctx.Request.Url.AbsolutePath.TrimEnd('/').Split('/').Last();
			var req = XDocument.Load(ctx.Request.InputStream).Root;
			var h = req.Element(Com + "header");
			if (ctx.Request.HttpMethod != "POST" || req.Name != Api + (char.ToUpper(muvelet[0]) + muvelet.Substring(1) + "Request") || h == null)
			{
				Valaszol(ctx, 400, Hiba(h, "INVALID_REQUEST", "Ismeretlen művelet vagy kérés: " + muvelet));
				return;
			}
			string hiba = Ellenoriz(h, req.Element(Com + "user"));
			if (hiba != null)
			{
				Valaszol(ctx, 400, Hiba(h, hiba, hiba == "INVALID_REQUEST_SIGNATURE" ? "Érvénytelen kérés aláírás" : "Érvénytelen felhasználó"));
				return;
			}
			List<Szamla> lista;
			lock (szamlak) lista = szamlak.ToList();
			if (muvelet == "queryInvoiceDigest")
			{
				// The real service also accepts insDate or originalInvoiceNumber in place of an
				// issue date range, and it honours further query parameters. This stub reads only
				// invoiceIssueDate, direction and page. A request without exactly one issue date
				// element throws here and gets a 500 OPERATION_FAILED answer.
				var datum = req.Descendants(Api + "invoiceIssueDate").Single();
				DateTime tol = DateTime.Parse(datum.Element(Api + "dateFrom").Value), ig = DateTime.Parse(datum.Element(Api + "dateTo").Value);
				string irany = req.Element(Api + "invoiceDirection").Value;
				int oldal = int.Parse(req.Element(Api + "page").Value);
				var talalat = lista.Where(s => s.Irany == irany && s.Kelt >= tol && s.Kelt <= ig).OrderBy(s => s.Kelt).ToList();
				int oldalak = (talalat.Count + OldalMeret - 1) / OldalMeret;
				// Each digest here reports operation CREATE and index 1, because invoices only
				// come in through SzamlaFelvesz. The real service reports each invoice's actual
				// operation and its index within its transaction.
				Valaszol(ctx, 200, Valasz("QueryInvoiceDigestResponse", req,
					new XElement(Api + "invoiceDigestResult",
						new XElement(Api + "currentPage", oldal),
						new XElement(Api + "availablePage", oldalak),
						talalat.Skip((oldal - 1) * OldalMeret).Take(OldalMeret).Select(s => new XElement(Api + "invoiceDigest",
							new XElement(Api + "invoiceNumber", s.Szam),
							new XElement(Api + "invoiceOperation", "CREATE"),
							new XElement(Api + "invoiceCategory", s.Kategoria),
							new XElement(Api + "invoiceIssueDate", s.Kelt.ToString("yyyy-MM-dd")),
							new XElement(Api + "supplierTaxNumber", s.Szallito),
							new XElement(Api + "supplierName", s.SzallitoNev),
							new XElement(Api + "transactionId", s.TrId),
							new XElement(Api + "index", 1),
							new XElement(Api + "insDate", s.Felvetel.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")))))));
			}
			else if (muvelet == "queryInvoiceData")
			{
				var q = req.Element(Api + "invoiceNumberQuery");
				string szallito = q.Element(Api + "supplierTaxNumber")?.Value;
				var s = lista.FirstOrDefault(x => x.Szam == q.Element(Api + "invoiceNumber").Value && x.Irany == q.Element(Api + "invoiceDirection").Value && (szallito == null || x.Szallito == szallito));
				byte[] b = Encoding.UTF8.GetBytes(s?.Xml ?? "");
				if (s != null && s.Gzip)
				{
					var ms = new MemoryStream();
					using (var gz = new GZipStream(ms, CompressionMode.Compress))
						gz.Write(b, 0, b.Length);
					b = ms.ToArray();
				}
				Valaszol(ctx, 200, Valasz("QueryInvoiceDataResponse", req, s == null ? null :
					new XElement(Api + "invoiceDataResult",
						new XElement(Api + "invoiceData", Convert.ToBase64String(b)),
						new XElement(Api + "auditData",
							new XElement(Api + "insdate", s.Felvetel.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")),
							new XElement(Api + "insCusUser", login),
							new XElement(Api + "source", "XML"),
							new XElement(Api + "transactionId", s.TrId),
							new XElement(Api + "index", 1),
							new XElement(Api + "originalRequestVersion", s.Verzio)),
						new XElement(Api + "compressedContentIndicator", s.Gzip ? "true" : "false"))));
			}
			else
				Valaszol(ctx, 400, Hiba(h, "INVALID_REQUEST", "Nem kezelt művelet: " + muvelet));
		}

		/// <summary>
		/// The real service also rejects a request whose timestamp is too far from its own clock.
		/// This stub checks only the user fields and that the signature hash matches, whatever the
		/// timestamp.
		/// </summary>
		string Ellenoriz(XElement h, XElement u)
		{
			if (u == null || u.Element(Com + "login")?.Value != login || u.Element(Com + "taxNumber")?.Value != adoszam
				|| !string.Equals(u.Element(Com + "passwordHash")?.Value, jelszoHash, StringComparison.OrdinalIgnoreCase))
				return "INVALID_SECURITY_USER";
			string ido = DateTime.Parse(h.Element(Com + "timestamp").Value, null, System.Globalization.DateTimeStyles.AdjustToUniversal).ToString("yyyyMMddHHmmss");
			var sha3 = new Org.BouncyCastle.Crypto.Digests.Sha3Digest(512);
			byte[] be = Encoding.UTF8.GetBytes(h.Element(Com + "requestId").Value + ido + alairoKulcs);
			sha3.BlockUpdate(be, 0, be.Length);
			byte[] ki = new byte[64];
			sha3.DoFinal(ki, 0);
			return string.Equals(u.Element(Com + "requestSignature")?.Value, Hexa(ki), StringComparison.OrdinalIgnoreCase) ? null : "INVALID_REQUEST_SIGNATURE";
		}

		static XElement Fejlec(XElement h)
		{
			return new XElement(Com + "header",
				new XElement(Com + "requestId", h?.Element(Com + "requestId")?.Value ?? "ISMERETLEN"),
				new XElement(Com + "timestamp", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")),
				new XElement(Com + "requestVersion", "3.0"),
				new XElement(Com + "headerVersion", "1.0"));
		}

		static XElement Valasz(string nev, XElement req, XElement tartalom)
		{
			var sw = req.Element(Api + "software");
			return new XElement(Api + nev, new XAttribute(XNamespace.Xmlns + "common", Com), Fejlec(req.Element(Com + "header")),
				new XElement(Com + "result", new XElement(Com + "funcCode", "OK")), sw, tartalom);
		}

		static XElement Hiba(XElement h, string kod, string uzenet)
		{
			return new XElement(Api + "GeneralErrorResponse", new XAttribute(XNamespace.Xmlns + "common", Com), Fejlec(h),
				new XElement(Com + "result", new XElement(Com + "funcCode", "ERROR"), new XElement(Com + "errorCode", kod), new XElement(Com + "message", uzenet)));
		}

		static void Valaszol(HttpListenerContext ctx, int status, XElement valasz)
		{
			byte[] b = new UTF8Encoding(false).GetBytes(new XDocument(new XDeclaration("1.0", "UTF-8", null), valasz).ToString());
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/xml;charset=UTF-8";
			ctx.Response.ContentLength64 = b.Length;
			ctx.Response.OutputStream.Write(b, 0, b.Length);
			ctx.Response.Close();
		}

		static string Hexa(byte[] b)
		{
			return BitConverter.ToString(b).Replace("-", "");
		}

		public void Dispose()
		{
			listener.Stop();
			listener.Close();
		}
	}
}
