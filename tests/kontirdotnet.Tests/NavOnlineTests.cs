using System;
using System.Linq;
using navonline;
using NavOnlineServer;
using Xunit;

namespace kontirdotnet.Tests
{
	// 004 navonline: the onlineinvoice client against the loopback NAV stand-in (stubs/NavOnlineServer).
	public class NavOnlineTests : IDisposable
	{
		const string Login = "tesztuser", Jelszo = "Jelszo1!", Adoszam = "22222222", Kulcs = "alairo-kulcs-123";
		readonly NavOnlineSzerver szerver = new NavOnlineSzerver(Login, Jelszo, Adoszam, Kulcs);

		const string Szamla30 = @"<InvoiceData xmlns=""http://schemas.nav.gov.hu/OSA/3.0/data"" xmlns:base=""http://schemas.nav.gov.hu/OSA/3.0/base"">
<invoiceNumber>{0}</invoiceNumber><invoiceIssueDate>{1}</invoiceIssueDate><completenessIndicator>false</completenessIndicator><invoiceMain><invoice><invoiceHead>
<supplierInfo><supplierTaxNumber><base:taxpayerId>11111111</base:taxpayerId><base:vatCode>2</base:vatCode><base:countyCode>42</base:countyCode></supplierTaxNumber><supplierName>Szállító Kft.</supplierName>
<supplierAddress><base:detailedAddress><base:countryCode>HU</base:countryCode><base:postalCode>1111</base:postalCode><base:city>Budapest</base:city><base:streetName>Fő</base:streetName><base:publicPlaceCategory>utca</base:publicPlaceCategory><base:number>1</base:number></base:detailedAddress></supplierAddress></supplierInfo>
<customerInfo><customerVatStatus>DOMESTIC</customerVatStatus><customerVatData><customerTaxNumber><base:taxpayerId>22222222</base:taxpayerId></customerTaxNumber></customerVatData><customerName>Vevő Bt.</customerName></customerInfo>
<invoiceDetail><invoiceCategory>NORMAL</invoiceCategory><invoiceDeliveryDate>{1}</invoiceDeliveryDate><currencyCode>HUF</currencyCode><exchangeRate>1</exchangeRate><paymentMethod>CASH</paymentMethod><invoiceAppearance>PAPER</invoiceAppearance></invoiceDetail></invoiceHead>
<invoiceLines><mergedItemIndicator>false</mergedItemIndicator><line><lineNumber>1</lineNumber><lineAmountsNormal><lineNetAmountData><lineNetAmount>1000</lineNetAmount><lineNetAmountHUF>1000</lineNetAmountHUF></lineNetAmountData><lineVatRate><vatPercentage>0.27</vatPercentage></lineVatRate></lineAmountsNormal></line></invoiceLines>
<invoiceSummary><summaryNormal><summaryByVatRate><vatRate><vatPercentage>0.27</vatPercentage></vatRate><vatRateNetData><vatRateNetAmount>1000</vatRateNetAmount><vatRateNetAmountHUF>1000</vatRateNetAmountHUF></vatRateNetData><vatRateVatData><vatRateVatAmount>270</vatRateVatAmount><vatRateVatAmountHUF>270</vatRateVatAmountHUF></vatRateVatData></summaryByVatRate>
<invoiceNetAmount>1000</invoiceNetAmount><invoiceNetAmountHUF>1000</invoiceNetAmountHUF><invoiceVatAmount>270</invoiceVatAmount><invoiceVatAmountHUF>270</invoiceVatAmountHUF></summaryNormal><summaryGrossData><invoiceGrossAmount>1270</invoiceGrossAmount><invoiceGrossAmountHUF>1270</invoiceGrossAmountHUF></summaryGrossData></invoiceSummary>
</invoice></invoiceMain></InvoiceData>";

		const string Szamla20 = @"<InvoiceData xmlns=""http://schemas.nav.gov.hu/OSA/2.0/data"">
<invoiceNumber>{0}</invoiceNumber><invoiceIssueDate>{1}</invoiceIssueDate><invoiceMain><invoice><invoiceHead>
<supplierInfo><supplierTaxNumber><taxpayerId>11111111</taxpayerId></supplierTaxNumber><supplierName>Régi Szállító</supplierName><supplierAddress><simpleAddress><countryCode>HU</countryCode><postalCode>6720</postalCode><city>Szeged</city><additionalAddressDetail>Kárász u. 2.</additionalAddressDetail></simpleAddress></supplierAddress></supplierInfo>
<customerInfo><customerTaxNumber><taxpayerId>22222222</taxpayerId></customerTaxNumber><customerName>Vevő Bt.</customerName></customerInfo>
<invoiceDetail><invoiceCategory>SIMPLIFIED</invoiceCategory><invoiceDeliveryDate>{1}</invoiceDeliveryDate><currencyCode>HUF</currencyCode><exchangeRate>1</exchangeRate><paymentMethod>TRANSFER</paymentMethod><invoiceAppearance>PAPER</invoiceAppearance></invoiceDetail></invoiceHead>
<invoiceLines><line><lineNumber>1</lineNumber><advanceIndicator>false</advanceIndicator><lineAmountsSimplified><lineVatContent>0.2126</lineVatContent><lineGrossAmountSimplified>1270</lineGrossAmountSimplified><lineGrossAmountSimplifiedHUF>1270</lineGrossAmountSimplifiedHUF></lineAmountsSimplified></line></invoiceLines>
<invoiceSummary><summarySimplified><vatContent>0.2126</vatContent><vatContentGrossAmount>1270</vatContentGrossAmount><vatContentGrossAmountHUF>1270</vatContentGrossAmountHUF></summarySimplified></invoiceSummary>
</invoice></invoiceMain></InvoiceData>";

		// as tavszamla.btn_navteszt_Click and NavonlineDigest fill it
		onlineinvoice Kliens()
		{
			return new onlineinvoice { baseurl = szerver.BaseUrl, username = Login, password = Jelszo, key = Kulcs, keyexch = "csere", taxnumber = Adoszam, softwareId = "HU22222222KONTIR01", softwareName = "KONTIR", softwareMainVersion = "1.0", softwareDevName = "Fejlesztő", softwareDevContact = "fejleszto@example.hu", softwareOperation = "LOCAL_SOFTWARE" };
		}

		public void Dispose()
		{
			szerver.Dispose();
		}

		[Fact]
		public void Kapcsolatteszt_jo_kulccsal_sikeres_rossz_kulccsal_nem()
		{
			var oi = Kliens();
			Assert.True(oi.GetDigest(1, new DateTime(2020, 1, 1), new DateTime(2020, 1, 2), "kontir.nav.gov.hu"));
			Assert.Empty(oi.digest.invoiceDigestResult.invoiceDigest);
			oi.key = "rossz-kulcs";
			Assert.False(oi.GetDigest(1, new DateTime(2020, 1, 1), new DateTime(2020, 1, 2), "kontir.nav.gov.hu"));
			Assert.Null(oi.digest);
		}

		[Fact]
		public void Havi_kivonat_csak_a_honap_bejovo_szamlait_adja_oldalakon()
		{
			szerver.SzamlaFelvesz(string.Format(Szamla30, "A-1", "2026-03-05"));
			szerver.SzamlaFelvesz(string.Format(Szamla30, "A-2", "2026-03-31"));
			szerver.SzamlaFelvesz(string.Format(Szamla30, "B-1", "2026-04-01"));
			szerver.OldalMeret = 1;
			var on = Kliens();
			DateTime d0 = new DateTime(2026, 3, 1), d1 = new DateTime(2026, 3, 31);
			Assert.True(on.GetDigest(1, d0, d1, "INBOUND"));
			Assert.Equal(2, on.digest.invoiceDigestResult.availablePage);
			var elso = on.digest.invoiceDigestResult.invoiceDigest.Single();
			Assert.True(on.GetDigest(2, d0, d1, "INBOUND"));
			var masodik = on.digest.invoiceDigestResult.invoiceDigest.Single();
			Assert.Equal(new[] { "A-1", "A-2" }, new[] { elso.invoiceNumber, masodik.invoiceNumber });
			Assert.Equal("11111111", elso.supplierTaxNumber);
			Assert.False(string.IsNullOrEmpty(elso.transactionId));
			Assert.True(on.GetDigest(1, d0, d1, "OUTBOUND"));
			Assert.Empty(on.digest.invoiceDigestResult.invoiceDigest);
		}

		[Fact]
		public void Szamla_adatai_dekodolva_a_verziojanak_megfelelo_InvoiceData_ba()
		{
			szerver.SzamlaFelvesz(string.Format(Szamla30, "A-1", "2026-03-05"), gzip: true);
			szerver.SzamlaFelvesz(string.Format(Szamla20, "R-7", "2020-06-30"));
			var on = Kliens();

			Assert.True(on.GetInv("A-1", "11111111-2-42"));
			Assert.True(on.v3);
			Assert.Contains("paymentMethod", on.Invoicexml);
			Assert.Equal("3.0", on.invoice.invoiceDataResult.auditData.originalRequestVersion);
			Assert.Equal("OK", on.invoice.result.funcCode);
			Assert.StartsWith("RID", on.invoice.header.requestId);
			var d30 = on.InvoiceData30;
			Assert.Equal(new DateTime(2026, 3, 5), d30.invoiceIssueDate);
			var inv = (navonline30.InvoiceType)((navonline30.InvoiceDataType)d30).invoiceMain.Items[0];
			Assert.Equal("11111111", inv.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId);
			Assert.Equal("42", inv.invoiceHead.supplierInfo.supplierTaxNumber.countyCode);
			Assert.Equal("Fő", ((navonline30.DetailedAddressType)inv.invoiceHead.supplierInfo.supplierAddress.Item).streetName);
			Assert.Equal(navonline30.InvoiceCategoryType.NORMAL, inv.invoiceHead.invoiceDetail.invoiceCategory);
			Assert.Equal(navonline30.PaymentMethodType.CASH, inv.invoiceHead.invoiceDetail.paymentMethod);
			var sum = (navonline30.SummaryNormalType)inv.invoiceSummary.Items[0];
			Assert.Equal(1000m, sum.invoiceNetAmountHUF);
			Assert.Equal(1270m, inv.invoiceSummary.summaryGrossData.invoiceGrossAmountHUF);
			Assert.Equal(navonline30.ItemChoiceType2.vatPercentage, sum.summaryByVatRate[0].vatRate.ItemElementName);
			Assert.Equal(0.27m, sum.summaryByVatRate[0].vatRate.Item);
			Assert.Equal(1000m, ((navonline30.LineAmountsNormalType)inv.invoiceLines.line[0].Item).lineNetAmountData.lineNetAmountHUF);

			Assert.True(on.GetInv("R-7", "11111111"));
			Assert.False(on.v3);
			var inv20 = (InvoiceType)on.InvoiceData.invoiceMain.Items[0];
			Assert.Equal("R-7", on.InvoiceData.invoiceNumber);
			Assert.Equal("Szeged", ((SimpleAddressType)inv20.invoiceHead.supplierInfo.supplierAddress.Item).city);
			Assert.Equal(InvoiceCategoryType.SIMPLIFIED, inv20.invoiceHead.invoiceDetail.invoiceCategory);
			Assert.Equal(PaymentMethodType.TRANSFER, inv20.invoiceHead.invoiceDetail.paymentMethod);
			Assert.Equal(0.2126m, ((SummarySimplifiedType)inv20.invoiceSummary.Items[0]).vatContent);
			Assert.True(((LineAmountsSimplifiedType)inv20.invoiceLines[0].Item).lineVatContentSpecified);

			Assert.False(on.GetInv("NINCS-1", "11111111"));
		}

		// NAV 3.0 válaszai: a header és a result a common névtérben, a többi az api-ban
		static T Valasz<T>(string nev, string torzs)
		{
			string xml = "<" + nev + @" xmlns=""http://schemas.nav.gov.hu/OSA/3.0/api"" xmlns:common=""http://schemas.nav.gov.hu/NTCA/1.0/common"">
<common:header><common:requestId>RID1</common:requestId><common:timestamp>2026-03-05T10:00:00.000Z</common:timestamp><common:requestVersion>3.0</common:requestVersion><common:headerVersion>1.0</common:headerVersion></common:header>
<common:result><common:funcCode>ERROR</common:funcCode><common:errorCode>INVALID_REQUEST</common:errorCode><common:message>Hibás kérés</common:message></common:result>" + torzs + "</" + nev + ">";
			return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(new System.IO.StringReader(xml));
		}

		[Fact]
		public void Valaszok_fejlece_es_eredmenye_a_common_nevterbol()
		{
			var st = Valasz<QueryTransactionStatusResponse>("QueryTransactionStatusResponse", "<processingResults><processingResult><index>1</index><invoiceStatus>DONE</invoiceStatus><compressedContentIndicator>false</compressedContentIndicator></processingResult></processingResults>");
			Assert.Equal("RID1", st.header.requestId);
			Assert.Equal("ERROR", st.result.funcCode);
			Assert.Equal("DONE", st.processingResults.processingResult.Single().invoiceStatus);
			var tk = Valasz<TokenExchangeResponse>("TokenExchangeResponse", "<encodedExchangeToken>ABC</encodedExchangeToken>");
			Assert.Equal("RID1", tk.header.requestId);
			Assert.Equal("INVALID_REQUEST", tk.result.errorCode);
			Assert.Equal("ABC", tk.encodedExchangeToken);
			var mi = Valasz<ManageInvoiceResponse>("ManageInvoiceResponse", "<transactionId>T1</transactionId>");
			Assert.Equal("RID1", mi.header.requestId);
			Assert.Equal("Hibás kérés", mi.result.message);
			Assert.Equal("ERROR", Valasz<GeneralErrorResponse>("GeneralErrorResponse", "").result.funcCode);
		}
	}
}
