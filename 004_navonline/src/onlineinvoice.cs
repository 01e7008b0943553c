/*
 * Talks to the invoice REST service: each public query builds a request, signs it, posts it as XML
 * and keeps the parsed reply in public fields. A caller first sets the connection fields. It then
 * calls GetDigest to list a date range page by page, or GetInv to fetch one invoice's XML, which
 * is decoded, decompressed if flagged, and deserialized into the 2.0 or 3.0 types depending on the
 * reply's version. Fejlec, Felhasznalo and Szoftver build the header, user and software blocks for
 * every request. Kuld handles serialization and HTTP and returns null on any failure.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

// NAV Online Számla 3.0 REST kliens: a számlakivonat (queryInvoiceDigest) és a számlaadat (queryInvoiceData) lekérdezése.
// Hívói: parameterek/tavszamla (kapcsolatteszt), kontirdataprovider.NavonlineDigest, kontirdataprovider.EgyNavInvFeldolgoz.
namespace navonline
{
	public class onlineinvoice
	{
		const string NsCommon = "http://schemas.nav.gov.hu/NTCA/1.0/common";

		public string baseurl;
		public string username;
		public string password;
		public string key;
		public string keyexch;
		public string taxnumber;
		public string softwareId;
		public string softwareName;
		public string softwareMainVersion;
		public string softwareDevName;
		public string softwareDevContact;
		public string softwareOperation;

		/// <summary>
		/// These fields hold the results of the latest calls. Each query overwrites only its own
		/// fields.
		/// </summary>
		public QueryInvoiceDigestResponse digest;
		public QueryInvoiceDataResponse invoice;
		public InvoiceData InvoiceData;
		public navonline30.InvoiceData InvoiceData30;
		public string Invoicexml;
		public bool v3;

		public bool GetDigest(int page, DateTime dateFrom, DateTime dateTo, string direction)
		{
			digest = null;
			var req = new QueryInvoiceDigestRequest();
			req.header = Fejlec();
			req.user = Felhasznalo(req.header);
			req.software = Szoftver();
			req.page = page;
			// Any value except exactly "OUTBOUND" is sent as INBOUND, for example "outbound" or
			// null.
			req.invoiceDirection = direction == "OUTBOUND" ? "OUTBOUND" : "INBOUND";
			// Only the date part of each bound is sent, as yyyy-MM-dd, so the time of day is
			// dropped.
			req.invoiceQueryParams = new QueryInvoiceDigestRequestInvoiceQueryParams { mandatoryQueryParams = new QueryInvoiceDigestRequestMandatoryQueryParams { invoiceIssueDate = new QueryInvoiceDigestRequestInvoiceIssueDate { dateFrom = dateFrom.ToString("yyyy-MM-dd"), dateTo = dateTo.ToString("yyyy-MM-dd") } } };
			digest = Kuld<QueryInvoiceDigestResponse>("queryInvoiceDigest", req);
			// The method returns false when Kuld failed, funcCode is not OK, or no digest result
			// came back. On a non-OK reply, digest still holds the response for inspection.
			if (digest == null || digest.result == null || digest.result.funcCode != "OK" || digest.invoiceDigestResult == null)
				return false;
			// üres oldalon nincs invoiceDigest elem; a hívók feltétel nélkül bejárják
			if (digest.invoiceDigestResult.invoiceDigest == null)
				digest.invoiceDigestResult.invoiceDigest = new QueryInvoiceDigestResponseInvoiceDigest[0];
			return true;
		}

		public bool GetInv(string invoiceNumber, string supplierTaxNumber)
		{
			invoice = null;
			Invoicexml = null;
			var req = new QueryInvoiceDataRequest();
			req.header = Fejlec();
			req.user = Felhasznalo(req.header);
			req.software = Szoftver();
			// The direction is always INBOUND here. The supplier tax number is trimmed and cut to
			// its first eight characters, so " ABCDEFGHIJ " becomes "ABCDEFGH" and "1234" stays
			// "1234". A blank value becomes null, and the element is left out.
			req.invoiceNumberQuery = new QueryInvoiceDataRequestInvoiceNumberQuery { invoiceNumber = invoiceNumber, invoiceDirection = "INBOUND", supplierTaxNumber = string.IsNullOrWhiteSpace(supplierTaxNumber) ? null : supplierTaxNumber.Trim().Substring(0, Math.Min(8, supplierTaxNumber.Trim().Length)) };
			invoice = Kuld<QueryInvoiceDataResponse>("queryInvoiceData", req);
			if (invoice == null || invoice.invoiceDataResult == null || string.IsNullOrEmpty(invoice.invoiceDataResult.invoiceData))
				return false;
			// A malformed Base64 string makes FromBase64String throw. This call, the decompression
			// and the deserialization below all run outside Kuld's catch, so their exceptions
			// reach the caller.
			byte[] b = Convert.FromBase64String(invoice.invoiceDataResult.invoiceData);
			// When the reply flags compression, the bytes are a GZip stream and are replaced by
			// their decompressed form.
			if (invoice.invoiceDataResult.compressedContentIndicator)
			{
				using (var gz = new GZipStream(new MemoryStream(b), CompressionMode.Decompress))
				using (var ms = new MemoryStream())
				{
					// The stream is copied fully before ToArray. The using blocks then dispose
					// both streams.
					gz.CopyTo(ms);
					b = ms.ToArray();
				}
			}
			// With detectEncodingFromByteOrderMarks true, a leading byte order mark is consumed
			// instead of becoming part of Invoicexml.
			using (var sr = new StreamReader(new MemoryStream(b), Encoding.UTF8, true))
				Invoicexml = sr.ReadToEnd();
			// Only an exact "3.0" selects the 3.0 types, while missing auditData or any other
			// string selects the 2.0 types. Only the matching field, InvoiceData30 or InvoiceData,
			// is assigned, and the other keeps what an earlier call left, so callers should choose
			// by v3.
			v3 = invoice.invoiceDataResult.auditData != null && invoice.invoiceDataResult.auditData.originalRequestVersion == "3.0";
			using (var sr = new StringReader(Invoicexml))
			{
				if (v3)
					InvoiceData30 = (navonline30.InvoiceData)new XmlSerializer(typeof(navonline30.InvoiceData)).Deserialize(sr);
				else
					InvoiceData = (InvoiceData)new XmlSerializer(typeof(InvoiceData)).Deserialize(sr);
			}
			return true;
		}

		header Fejlec()
		{
			// requestId is "RID" plus the first 27 hex digits of a new GUID in upper case, 30
			// characters in all. timestamp is UTC with milliseconds and a literal Z. Felhasznalo
			// parses this string back, so both patterns must stay in step.
			return new header { requestId = "RID" + Guid.NewGuid().ToString("N").Substring(0, 27).ToUpper(), timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"), requestVersion = "3.0", headerVersion = "1.0" };
		}

		// jelszó: SHA-512; aláírás: SHA3-512(requestId + UTC időbélyeg yyyyMMddHHmmss + aláírókulcs), nagybetűs hexa
		user Felhasznalo(header h)
		{
			// The header's own timestamp is reused, so the signature and the header name the same
			// second; the yyyyMMddHHmmss form drops the milliseconds.
			string ido = DateTime.ParseExact(h.timestamp, "yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal).ToString("yyyyMMddHHmmss");
			string jelszohash;
			using (var sha = System.Security.Cryptography.SHA512.Create())
				jelszohash = Hexa(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
			var sha3 = new Org.BouncyCastle.Crypto.Digests.Sha3Digest(512);
			byte[] be = Encoding.UTF8.GetBytes(h.requestId + ido + key);
			sha3.BlockUpdate(be, 0, be.Length);
			// Sha3Digest with 512 bits reports a digest size of 64, so ki holds 64 bytes.
			byte[] ki = new byte[sha3.GetDigestSize()];
			sha3.DoFinal(ki, 0);
			return new user { login = username, passwordHash = new userPasswordHash { cryptoType = "SHA-512", Value = jelszohash }, taxNumber = taxnumber, requestSignature = new userRequestSignature { cryptoType = "SHA3-512", Value = Hexa(ki) } };
		}

		static string Hexa(byte[] b)
		{
			// BitConverter writes uppercase byte pairs joined by dashes. For example, {0x0A, 0xFF}
			// becomes "0A-FF" and then "0AFF".
			return BitConverter.ToString(b).Replace("-", "");
		}

		QueryInvoiceDataRequestSoftware Szoftver()
		{
			return new QueryInvoiceDataRequestSoftware { softwareId = softwareId, softwareName = softwareName, softwareOperation = softwareOperation, softwareMainVersion = softwareMainVersion, softwareDevName = softwareDevName, softwareDevContact = softwareDevContact };
		}

		// POST baseurl/muvelet; hibánál (GeneralErrorResponse, hálózat) null
		T Kuld<T>(string muvelet, object keres) where T : class
		{
			try
			{
				var ms = new MemoryStream();
				// The XmlWriter must be disposed before ms.ToArray below, because disposing
				// flushes the buffered XML. UTF8Encoding(false) keeps a byte order mark out of the
				// body.
				using (var xw = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
				{
					var ns = new XmlSerializerNamespaces();
					// Request elements go into the default api namespace, and header and user
					// elements get the common prefix.
					ns.Add("", "http://schemas.nav.gov.hu/OSA/3.0/api");
					ns.Add("common", NsCommon);
					new XmlSerializer(keres.GetType()).Serialize(xw, keres, ns);
				}
				// Trailing slashes are trimmed before joining, so "a/b/" and "a/b" both give
				// "a/b/queryInvoiceDigest".
				var wr = (HttpWebRequest)WebRequest.Create(baseurl.TrimEnd('/') + "/" + muvelet);
				wr.Method = "POST";
				wr.ContentType = "application/xml";
				wr.Accept = "application/xml";
				byte[] body = ms.ToArray();
				wr.ContentLength = body.Length;
				using (var rs = wr.GetRequestStream())
					rs.Write(body, 0, body.Length);
				string valasz;
				HttpWebResponse resp;
				try
				{
					resp = (HttpWebResponse)wr.GetResponse();
				}
				catch (WebException we) when (we.Response != null)
				{
					// An HTTP error status raises WebException. When it carries a response, that
					// body is still read, so the check below decides whether it parses.
					resp = (HttpWebResponse)we.Response;
				}
				using (resp)
				using (var sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
					valasz = sr.ReadToEnd();
				// CanDeserialize checks the root element against T. A body with a different root
				// gives null instead of an exception.
				var xs = new XmlSerializer(typeof(T));
				using (var xr = XmlReader.Create(new StringReader(valasz)))
					return xs.CanDeserialize(xr) ? (T)xs.Deserialize(xr) : null;
			}
			catch (Exception)
			{
				// Network failures, unreadable replies and deserialization errors all end here, so
				// the caller gets null with no detail.
				return null;
			}
		}
	}
}
