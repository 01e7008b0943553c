/*
 * Imports one invoice downloaded through the online invoice client into the ledger. After
 * on.GetInv succeeds, the invoice is read either from the navonline30 model (when on.v3 is set) or
 * from the navonline model. Both branches follow the same path: checks that may skip the invoice,
 * a bizonylat header created through BizonylatUjModi, a navonlineszla record tying the transaction
 * id and invoice number to that header, kontirsavr posting lines, and a kapcsf link when the
 * invoice refers to an original. Posting lines come in two passes: first one line per advance
 * invoice line, whose amounts are taken off the matching summary entries, then one line per
 * summary entry that still has a nonzero amount. Account codes and flags come from the param
 * string through strproc lookups, and the new entities are added to ent and stored by one
 * SaveChanges at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
  public partial class kontirdataprovider
  {
    /// <summary>
    /// Returns true when the invoice was booked or deliberately skipped: a cash payment without
    /// cashis, already imported under the same trid and bszam, no partner found, no invoice lines,
    /// or an unsupported type or category. Returns false when no business period is open for the
    /// voucher date, when the download fails, or when anything throws; err then carries the reason.
    /// csakervenyes picks which VAT-rate lookup turns a percentage into afatipid.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public bool EgyNavInvFeldolgoz(kontirdataEntities ent, navonline.onlineinvoice on, string bszam, string asz, string trid, string param, ref string err, bool cashis, bool csakervenyes)
    {
      // Divisor turning a percentage into a share of the net: with s65 10000 and s55 27, s70 =
      // 10000 * 27 / 100 = 2700.
      int foj = 100;
      try
      {
        err = string.Empty;
        bool rv = true;
        // Both models are cleared before the download, so whatever is read below comes from this
        // download and not from an earlier invoice on the same client object.
        on.InvoiceData = null;
        on.InvoiceData30 = null;
        if (on.GetInv(bszam, asz))
        {
          // on.v3 decides which model is read: InvoiceData30 (navonline30) or InvoiceData
          // (navonline).
          if (on.v3)
          {
            // Only a first invoiceMain item whose runtime type name is InvoiceType is booked. For
            // anything else the method falls through to SaveChanges and returns true with nothing
            // added.
            if (((navonline30.InvoiceDataType)on.InvoiceData30).invoiceMain.Items.Length != 0 && ((navonline30.InvoiceDataType)on.InvoiceData30).invoiceMain.Items[0].GetType().Name == "InvoiceType")
            {
              navonline30.InvoiceType invoice = ((navonline30.InvoiceDataType)on.InvoiceData30).invoiceMain.Items[0] as navonline30.InvoiceType;

              // Categories other than these three are skipped the same way.
              if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.NORMAL || invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.SIMPLIFIED || invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.AGGREGATE)
              {
                // The anonymous wrapper only holds the new bizonylat; its fields are filled one by
                // one below.
                var rvp = new { biz = new bizonylat() };
                // Compared as lower-case text with "true"; a missing indicator counts as false. It
                // later decides whether summary lines use the penzforgafa account.
                var cashaccountingindicator = invoice.invoiceHead.invoiceDetail.cashAccountingIndicator?.ToLower() == "true";
                // cs means cash payment. When the raw XML text contains paymentMethod, the
                // invoice's own method decides cs. Otherwise the cs parameter decides and is
                // written back into paymentMethod, so every later payment check reads the same
                // answer.
                var cs = strproc.FindBooleanParam(param, "cs", false);
                if(on.Invoicexml.Contains("paymentMethod"))
                {
                  cs = invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH);
                }
                else
                {
                  invoice.invoiceHead.invoiceDetail.paymentMethod = cs ? (navonline30.PaymentMethodType.CASH) : (navonline30.PaymentMethodType.TRANSFER);
                }
                // bid picks how sorszam is set after the voucher is created (0 leaves it empty). A
                // nonzero auto lets GetPrevEllenszla choose the accounts on summary lines.
                int bid = strproc.FindIntegerParam(param, "bid", 0);
                int auto = strproc.FindIntegerParam(param, "auto", 0);
                // alanyimentes is a field of the class, so the value set here stays for later
                // calls on the same instance. When cs00fillisvegleges is set, each posting line
                // below has its VAT fields cleared before it is added.
                bool cs00fillisvegleges = strproc.FindBooleanParam(param, "cs00fillisvegleges", false);
                alanyimentes = (cs00fillisvegleges ? 1 : 0);
                // Cash invoices are left out unless the caller asked for them through cashis.
                if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH) && !cashis)
                  return true;

                // An invoice already recorded for this transaction id and invoice number is not
                // booked twice; the method reports success.
                navonlineszla nszla2 = ent.navonlineszla.FirstOrDefault(w => w.transactionid == trid && w.invoicenumber == bszam);
                if (nszla2 != null)
                  return true;
                // Navonlinepartner30 returns the partner id for the invoice; 0 means none, and the
                // invoice is skipped.
                int pt = Navonlinepartner30(ent, on.InvoiceData30);
                if (pt == 0)
                  return true;

                // Without invoice lines nothing can be booked, so the invoice is skipped before a
                // voucher is created.
                if (invoice.invoiceLines == null)
                  return true;

                // kiss defaults to true. The voucher date is then the delivery date when one is
                // given, and the issue date otherwise.
                bool kiss = strproc.FindBooleanParam(param, "kiss", true);

                rvp.biz.kruserid = prgvar.Aktuseradat.kruserid;
                rvp.biz.bizonylat_szama = ((navonline30.InvoiceDataType)on.InvoiceData30).invoiceNumber;
                rvp.biz.bizonylat_brutto = invoice.invoiceSummary.summaryGrossData != null ? invoice.invoiceSummary.summaryGrossData.invoiceGrossAmountHUF : 0;
                // Net amounts are taken only for NORMAL invoices, from the first summary item;
                // SIMPLIFIED and AGGREGATE vouchers get 0 here.
                rvp.biz.bizonylat_netto = invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.NORMAL ? ((navonline30.SummaryNormalType)(invoice.invoiceSummary.Items)[0]).invoiceNetAmountHUF : 0;
                // Example: with kiss on and a delivery date present, the voucher is dated on
                // delivery. With kiss off, it is dated on issue even when a delivery date exists.
                rvp.biz.bizonylat_datuma = (kiss && !string.IsNullOrWhiteSpace(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate)) ? Convert.ToDateTime(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate) : ((navonline30.InvoiceDataType)on.InvoiceData30).invoiceIssueDate;
                // The performance date prefers the delivery date whatever kiss says.
                rvp.biz.teljesites_datuma = (!string.IsNullOrWhiteSpace(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate)) ? Convert.ToDateTime(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate) : ((navonline30.InvoiceDataType)on.InvoiceData30).invoiceIssueDate;
                // Without a payment date, the due date is the later of the voucher date and the
                // performance date.
                rvp.biz.esedekesseg_kelte = string.IsNullOrWhiteSpace(invoice.invoiceHead.invoiceDetail.paymentDate) ? ((rvp.biz.bizonylat_datuma > rvp.biz.teljesites_datuma) ? rvp.biz.bizonylat_datuma : rvp.biz.teljesites_datuma) : Convert.ToDateTime(invoice.invoiceHead.invoiceDetail.paymentDate);
                rvp.biz.partnerid = (int?)pt;
                // Foreign-currency amounts stay 0 for HUF invoices, and deviza_netto is 0 for any
                // category other than NORMAL.
                rvp.biz.deviza_netto = invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.NORMAL ? invoice.invoiceHead.invoiceDetail.currencyCode == "HUF" ? 0 : ((navonline30.SummaryNormalType)(invoice.invoiceSummary.Items[0])).invoiceNetAmount : (decimal?)0;
                rvp.biz.deviza_brutto = invoice.invoiceHead.invoiceDetail.currencyCode == "HUF" ? 0 : invoice.invoiceSummary.summaryGrossData != null ? invoice.invoiceSummary.summaryGrossData.invoiceGrossAmount : 0;
                rvp.biz.vege_e = 0;
                rvp.biz.vege_k = 0;
                rvp.biz.vege_p = 0;
                // biztip is 1 for a small-business invoice and 0 otherwise.
                rvp.biz.biztip = invoice.invoiceHead.invoiceDetail.smallBusinessIndicator ? (short)1 : (short)0;
                rvp.biz.sorszam = string.Empty;
                // The currency code is kept on the voucher; every HUF test below compares against
                // it.
                rvp.biz.devrovnev = invoice.invoiceHead.invoiceDetail.currencyCode;

                // The business period is looked up by voucher date. An id of 0 means no open
                // period, and the method stops with false before anything is added to the context.
                var id = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                if (id.idoszak_azonosito == 0)
                {
                  err = err + "Nincsen üzleti időszak nyitva a bizonylat dátumához (" + Convert.ToDateTime(rvp.biz.bizonylat_datuma).ToString("yyyy.MM.dd") + "), ezért a feldolgozás megszakadt" + Environment.NewLine;
                  return false;
                }


                // The code below reads rvp.biz.bizonylatid, so this call must leave the new
                // voucher's id on the object.
                BizonylatUjModi(ent, rvp.biz, 0);

                // bid 1 copies the voucher's unique id into sorszam. bid 2 builds a filing number:
                // K- for cash or M- otherwise, then the last two digits of the voucher year, the
                // month passed through strzero with width 2, a slash, the number from
                // Getiktatoszam for that year, month and type, and a closing slash.
                if (bid != 0)
                {
                  var cb = ent.bizonylat.FirstOrDefault(w => w.bizonylatid == rvp.biz.bizonylatid);
                  if (bid == 1) cb.sorszam = cb.bizonylat_egyedi_azonosito;
                  if (bid == 2)
                  {
                    short bt = invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH) ? (short)1 : (short)4;
                    cb.sorszam = (string.Format((bt == 1 ? "K-" : "M-") + "{0}{1}/{2}/", Convert.ToDateTime(rvp.biz.bizonylat_datuma).Year.ToString().Substring(2, 2), Convert.ToDateTime(rvp.biz.bizonylat_datuma).Month.ToString().strzero(2), Getiktatoszam(ent, (short)Convert.ToDateTime(rvp.biz.bizonylat_datuma).Year, (short)Convert.ToDateTime(rvp.biz.bizonylat_datuma).Month, bt, bt == 1 ? "K-" : "M-")));
                  }
                }
                // This record marks the invoice as imported; on later runs the duplicate check
                // above finds it by transactionid and invoicenumber.
                navonlineszla nszla = new navonlineszla();
                nszla.transactionid = trid;
                nszla.bizonylatid = rvp.biz.bizonylatid;
                nszla.invoicenumber = bszam;
                nszla.invoicedirection = 0;
                // paymentmethod codes are CASH 0, TRANSFER 1, CARD 2, VOUCHER 3 and OTHER 4. The
                // code is -1 when the raw XML has no paymentMethod, so a method set from the cs
                // parameter is not recorded here.
                if(on.Invoicexml.Contains("paymentMethod"))
                {
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH)) nszla.paymentmethod = 0;
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.TRANSFER)) nszla.paymentmethod = 1;
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CARD)) nszla.paymentmethod = 2;
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.VOUCHER)) nszla.paymentmethod = 3;
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.OTHER)) nszla.paymentmethod = 4;
                }
                else
                {
                  nszla.paymentmethod = -1;
                }
                // Issue and delivery dates, the original invoice number and the audit data from
                // the download are kept alongside the raw XML.
                nszla.invoiceissuedate = ((navonline30.InvoiceDataType)on.InvoiceData30).invoiceIssueDate;
                nszla.invoicedeliverydate = Convert.ToDateTime(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate);
                nszla.originalinvoicenumber = invoice.invoiceReference != null ? invoice.invoiceReference.originalInvoiceNumber : null;
                nszla.insdate = on.invoice.invoiceDataResult.auditData.insdate;
                // invoicecategory codes are NORMAL 0, SIMPLIFIED 1 and AGGREGATE 2.
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.NORMAL) nszla.invoicecategory = 0;
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.SIMPLIFIED) nszla.invoicecategory = 1;
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.AGGREGATE) nszla.invoicecategory = 2;
                nszla.version = on.invoice.invoiceDataResult.auditData.originalRequestVersion;
                nszla.invoicexml = on.Invoicexml;
                // Only added here; it is written with everything else by the single SaveChanges at
                // the end.
                ent.navonlineszla.Add(nszla);

                // NORMAL and AGGREGATE invoices share the booking from per-rate summary data;
                // SIMPLIFIED is handled by the block further down.
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.NORMAL || invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.AGGREGATE)
                {
                  // foa sums the gross (s60) of the posting lines built below; foa2 becomes the
                  // invoice gross the voucher is reconciled to.
                  decimal foa = 0, foa2 = 0;
                  foreach (var item in invoice.invoiceLines.line)
                  {
                    // Only advance lines get their own posting line in this first pass; other
                    // lines are booked through the summary in the second pass.
                    if (item.advanceData?.advanceIndicator ?? false)
                    {
                      // ff is read as LineAmountsNormalType, for AGGREGATE invoices too.
                      var ff = item.Item as navonline30.LineAmountsNormalType;
                      // The advance line's net and VAT are taken off every summary rate whose
                      // choice element and value match the line's, compared as upper-case text, so
                      // the second pass books only what is left for that rate. Example: a rate
                      // summary of net 10000 with an advance line of net 4000 at 0.27 leaves net
                      // 6000, and its VAT drops by 1080.
                      foreach (var it in invoice.invoiceSummary.Items)
                      {
                        foreach (var itt in (it as navonline30.SummaryNormalType).summaryByVatRate)
                        {
                          if (itt.vatRate.ItemElementName.ToString().ToUpper() == ff.lineVatRate.ItemElementName.ToString().ToUpper() && itt.vatRate.Item.ToString().ToUpper() == ff.lineVatRate.Item.ToString().ToUpper())
                          {
                            if (invoice.invoiceHead.invoiceDetail.currencyCode == "HUF")
                            {
                              itt.vatRateNetData.vatRateNetAmountHUF = itt.vatRateNetData.vatRateNetAmountHUF - ff.lineNetAmountData.lineNetAmountHUF;
                              if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatPercentage)
                              {
                                // The dot in the rate text is replaced by a comma before
                                // Convert.ToDecimal, so the parse relies on a current culture
                                // whose decimal separator is a comma: "0.27" becomes "0,27" and
                                // parses as 0.27.
                                decimal d = Convert.ToDecimal(ff.lineVatRate.Item.ToString().Replace(".", ","));
                                itt.vatRateVatData.vatRateVatAmountHUF = itt.vatRateVatData.vatRateVatAmountHUF - ff.lineNetAmountData.lineNetAmountHUF * d;
                              }
                            }
                            else
                            {
                              // For foreign-currency invoices both the HUF and the currency
                              // amounts are reduced.
                              itt.vatRateNetData.vatRateNetAmountHUF = itt.vatRateNetData.vatRateNetAmountHUF - ff.lineNetAmountData.lineNetAmountHUF;
                              itt.vatRateNetData.vatRateNetAmount = itt.vatRateNetData.vatRateNetAmount - ff.lineNetAmountData.lineNetAmount;
                              if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatPercentage)
                              {
                                decimal d = Convert.ToDecimal(ff.lineVatRate.Item.ToString().Replace(".", ","));
                                itt.vatRateVatData.vatRateVatAmountHUF = itt.vatRateVatData.vatRateVatAmountHUF - ff.lineNetAmountData.lineNetAmountHUF * d;
                                itt.vatRateVatData.vatRateVatAmount = itt.vatRateVatData.vatRateVatAmount - ff.lineNetAmountData.lineNetAmount * d;
                              }
                            }
                          }
                        }
                      }



                      // One posting line for the advance line itself, dated on the voucher date
                      // and linked to the new voucher.
                      var ks = new kontirsavr();
                      var id3 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                      // navwarn is set only while it is empty, so the first mismatch between the
                      // voucher's period and the active period leaves its warning in place for the
                      // caller.
                      if (id3.idoszak_azonosito != prgvar.Aktidoszak_id && string.IsNullOrWhiteSpace(navwarn))
                      {
                        navwarn = "Figyelem! A bizonylat dátumának megfelelő üzleti időszak nem egyezik a válasz bizonylatában szereplő időszakkal.";
                      }
                      ks.idoszak_azonosito = id3.idoszak_azonosito;
                      // konyvtip is 1 for cash and 4 for any other payment method; every posting
                      // line uses the same rule.
                      ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH)) ? (short)1 : (short)4;
                      ks.fiokkod = fiokkod;
                      ks.programkod = 0;
                      ks.sorazonosito = 0;
                      ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                      ks.s20 = "2";
                      ks.s25 = strproc.FindStringParam(param, "ellenszla", "");
                      // The line's VAT kind picks one of three fillings. Reverse charge books only
                      // the gross s60, with no VAT. vatPercentage computes VAT from the rate. The
                      // exempt, out-of-scope, margin, no-VAT and mismatch kinds book the net as
                      // gross with zero VAT. A kind matching none of them leaves those amount
                      // fields unset.
                      if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatDomesticReverseCharge)
                      {
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                        {
                          // Cash lines post to the HUF cash desk from the parameters or, for other
                          // currencies, to the desk getvalutapenztar returns for that currency and
                          // date.
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                        }
                        else
                        {
                          // Non-cash reverse charge lines post to belf_ford_sz in any currency.
                          ks.s27 = strproc.FindStringParam(param, "belf_ford_sz", "");
                        }
                        ks.s55 = 0;
                        ks.afatipid = 0;
                        // The single & evaluates both sides. A foreign-currency cash invoice gets
                        // 0 as its HUF amount; its value is carried in devertek.
                        ks.s60 = rvp.biz.devrovnev != "HUF" & cs ? 0 : ff.lineNetAmountData.lineNetAmountHUF;
                        ks.s65 = 0;
                        ks.s70 = 0;
                        if (rvp.biz.devrovnev != "HUF") ks.devertek = ff.lineNetAmountData.lineNetAmount; else ks.devertek = 0;
                        ks.devnetto = 0;
                        ks.devafa = 0;
                      }
                      if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatPercentage)
                      {
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                        {
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                        }
                        else
                        {
                          // Non-cash lines post to belf_forint_sz for HUF and to belf_deviza_sz
                          // for other currencies.
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                        }
                        ks.s30 = strproc.FindStringParam(param, "normalafa", "");
                        // s55 is the rate as a percentage: 0.27 gives 27.
                        ks.s55 = Convert.ToDecimal(ff.lineVatRate.Item.ToString().Replace(".", ",")) * 100;
                        ks.afatipid = csakervenyes ? afakulcs_afatipidje_csakervenyes(ent, (decimal)ks.s55) : afakulcs_afatipidje(ent, (decimal)ks.s55);
                        ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : ff.lineNetAmountData.lineNetAmountHUF;
                        // Here VAT is recomputed from the net instead of read from the invoice:
                        // net 10000 at 27 gives s70 2700 and s60 12700.
                        ks.s70 = ks.s65 * ks.s55 / foj;
                        ks.s60 = ks.s65 + ks.s70;
                        // Currency net, VAT and gross follow the same formula: a currency net of
                        // 1000 at 27 gives devafa 270 and devertek 1270.
                        if (rvp.biz.devrovnev != "HUF") ks.devnetto = ff.lineNetAmountData.lineNetAmount; else ks.devnetto = 0;
                        if (rvp.biz.devrovnev != "HUF") ks.devafa = ff.lineNetAmountData.lineNetAmount * ks.s55 / foj; else ks.devafa = 0;
                        ks.devertek = ks.devnetto + ks.devafa;
                        // A negative net is marked -10 instead of 10.
                        if ((decimal)ks.s65 < 0) ks.afagyujt = "-10"; else ks.afagyujt = "10";
                      }
                      if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.marginSchemeIndicator || ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatOutOfScope || ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatExemption || ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.noVatCharge || ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatAmountMismatch)
                      {
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                        {
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                        }
                        else
                        {
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                        }
                        ks.s30 = strproc.FindStringParam(param, "normalafa", "");
                        ks.s55 = 0;
                        // Each non-taxed kind takes its afatipid from its own parameter;
                        // vatAmountMismatch and noVatCharge both use marginSchemeNoVat.
                        if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatExemption) ks.afatipid = strproc.FindIntegerParam(param, "vatExemption", 0);
                        if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatOutOfScope) ks.afatipid = strproc.FindIntegerParam(param, "vatOutOfScope", 0);
                        if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.marginSchemeIndicator) ks.afatipid = strproc.FindIntegerParam(param, "marginSchemeVat", 0);
                        if (ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatAmountMismatch || ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.noVatCharge) ks.afatipid = strproc.FindIntegerParam(param, "marginSchemeNoVat", 0);
                        ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : ff.lineNetAmountData.lineNetAmountHUF;
                        ks.s70 = 0;
                        ks.s60 = rvp.biz.devrovnev != "HUF" & cs ? 0 : ff.lineNetAmountData.lineNetAmountHUF;
                        if (rvp.biz.devrovnev != "HUF") ks.devertek = ff.lineNetAmountData.lineNetAmount; else ks.devertek = 0;
                        ks.devafa = 0;
                        ks.devnetto = 0;
                        // These kinds get afagyujt 3 whether or not the invoice is small-business,
                        // unlike the summary lines below.
                        ks.afagyujt = "3";
                      }
                      ks.s35 = rvp.biz.bizonylat_szama;
                      // s40 repeats the invoice number, except for cash invoices, where it is
                      // null.
                      ks.s40 = cs ? null : rvp.biz.bizonylat_szama;
                      ks.s45 = "";
                      ks.partnerid = (int?)pt;
                      ks.s85 = rvp.biz.esedekesseg_kelte;
                      ks.devrovnev = rvp.biz.devrovnev;
                      ks.kerekit = 0;
                      ks.afadat = rvp.biz.teljesites_datuma;
                      // No exchange rate is stored for HUF or cash invoices. Otherwise the rate
                      // text is parsed with the same dot-to-comma rule.
                      ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                      ks.devarf = "C";
                      // Foreign-currency lines take bankid from the hpparam of the business period
                      // found for the voucher date.
                      if (rvp.biz.devrovnev != "HUF") ks.bankid = strproc.FindIntegerParam(id3.hpparam, "bankid", 0);
                      else ks.bankid = 0;
                      ks.valos = 1;
                      ks.kruserid = prgvar.Aktuseradat.kruserid;
                      ks.sorszam = "";
                      ks.kipontoz = 0;
                      ks.bizonylatid = rvp.biz.bizonylatid;
                      ks.vegleges = 0;
                      ks.kereszt = 1;
                      // foa takes s60 before the cs00fillisvegleges clearing below, which leaves
                      // s60 untouched anyway.
                      foa = foa + (ks.s60 ?? 0);
                      // With cs00fillisvegleges, the VAT account, rate, type, net, VAT, VAT date
                      // and collection code are cleared, leaving only the gross and the currency
                      // value.
                      if (cs00fillisvegleges)
                      {
                        ks.s30 = null;
                        ks.s55 = 0;
                        ks.afatipid = 0;
                        ks.s65 = 0;
                        ks.s70 = 0;
                        ks.devafa = 0;
                        ks.devnetto = 0;
                        ks.afadat = null;
                        ks.afagyujt = null;
                      }
                      ent.kontirsavr.Add(ks);

                    }
                  }
                  // Second pass: one posting line for each summary rate whose remaining net is
                  // nonzero, measured in HUF for HUF invoices and in the invoice currency
                  // otherwise. A rate fully covered by advance lines in the first pass produces no
                  // line here.
                  foreach (var item in invoice.invoiceSummary.Items)
                  {
                    // Every summary item is read as SummaryNormalType, for AGGREGATE invoices too.
                    var ss = item as navonline30.SummaryNormalType;
                    List<navonline30.SummaryByVatRateType> bla = ss.summaryByVatRate.ToList();
                    foreach (var item2 in bla)
                    {
                      // The nonzero test uses the HUF net for HUF invoices and the currency net
                      // otherwise.
                      if ((rvp.biz.devrovnev == "HUF" && item2.vatRateNetData.vatRateNetAmountHUF != 0) || (rvp.biz.devrovnev != "HUF" && item2.vatRateNetData.vatRateNetAmount != 0))
                      {
                        var item4 = item2;
                        var ks = new kontirsavr();
                        var id3 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                        if (id3.idoszak_azonosito != prgvar.Aktidoszak_id && string.IsNullOrWhiteSpace(navwarn))
                        {
                          navwarn = "Figyelem! A bizonylat dátumának megfelelő üzleti időszak nem egyezik a válasz bizonylatában szereplő időszakkal.";
                        }
                        ks.idoszak_azonosito = id3.idoszak_azonosito;
                        ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH)) ? (short)1 : (short)4;
                        ks.fiokkod = fiokkod;
                        ks.programkod = 0;
                        ks.sorazonosito = 0;
                        ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                        ks.s20 = "2";
                        ks.partnerid = (int?)pt;
                        if (item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatDomesticReverseCharge)
                        {
                          if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                          }
                          else
                          {
                            ks.s27 = strproc.FindStringParam(param, "belf_ford_sz", "");
                          }
                          ks.s55 = 0;
                          ks.afatipid = 0;
                          // Reverse charge summary lines carry the remaining net as gross, with no
                          // VAT.
                          ks.s60 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateNetData.vatRateNetAmountHUF;
                          ks.s65 = 0;
                          ks.s70 = 0;
                          if (rvp.biz.devrovnev != "HUF") ks.devertek = item4.vatRateNetData.vatRateNetAmount; else ks.devertek = 0;
                          ks.devnetto = 0;
                          ks.devafa = 0;
                          // With auto set, GetPrevEllenszla supplies the counter account (mode 0,
                          // with the ellenszla parameter as fallback) and then s45 (mode 1, using
                          // the chosen s25). Without auto, the parameter value and an empty s45
                          // are used.
                          ks.s25 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 0, strproc.FindStringParam(param, "ellenszla", ""), "") : strproc.FindStringParam(param, "ellenszla", "");
                          ks.s45 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 1, "", ks.s25) : "";
                        }
                        if (item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatPercentage)
                        {
                          if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                          }
                          else
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                          }
                          // Invoices marked for cash accounting and not paid in cash post VAT to
                          // the penzforgafa account; all others post to normalafa.
                          ks.s30 = cashaccountingindicator && !cs ? strproc.FindStringParam(param, "penzforgafa", "") : strproc.FindStringParam(param, "normalafa", "");
                          ks.s55 = Convert.ToDecimal(item4.vatRate.Item.ToString().Replace(".", ",")) * 100;
                          ks.afatipid = csakervenyes ? afakulcs_afatipidje_csakervenyes(ent, (decimal)ks.s55) : afakulcs_afatipidje(ent, (decimal)ks.s55);
                          ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateNetData.vatRateNetAmountHUF;
                          // Unlike on advance lines, the VAT here is the summary's VAT amount
                          // (already reduced by any advance lines), not a recomputation.
                          ks.s70 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateVatData.vatRateVatAmountHUF;
                          ks.s60 = ks.s65 + ks.s70;
                          // For foreign-currency invoices, currency net and VAT come straight from
                          // the summary, and devertek is their sum.
                          if (rvp.biz.devrovnev != "HUF") ks.devnetto = item4.vatRateNetData.vatRateNetAmount; else ks.devnetto = 0;
                          if (rvp.biz.devrovnev != "HUF") ks.devafa = item4.vatRateVatData.vatRateVatAmount; else ks.devafa = 0;
                          ks.devertek = ks.devnetto + ks.devafa;
                          ks.s25 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 0, strproc.FindStringParam(param, "ellenszla", ""), "") : strproc.FindStringParam(param, "ellenszla", "");
                          ks.s45 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 1, "", ks.s25) : "";
                          // Small-business invoices get afagyujt 4. Others get what
                          // GetPrevEllenszla mode 2 returns, with 3 as its default argument.
                          if (invoice.invoiceHead.invoiceDetail.smallBusinessIndicator) ks.afagyujt = "4"; else ks.afagyujt = GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 2, "3", ks.s25);
                        }
                        if (item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.marginSchemeIndicator || item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatOutOfScope || item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatExemption || item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.noVatCharge || item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatAmountMismatch)
                        {
                          if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                          }
                          else
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                          }
                          ks.s30 = strproc.FindStringParam(param, "normalafa", "");
                          ks.s55 = 0;
                          if (item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatExemption) ks.afatipid = strproc.FindIntegerParam(param, "vatExemption", 0);
                          if (item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatOutOfScope) ks.afatipid = strproc.FindIntegerParam(param, "vatOutOfScope", 0);
                          if (item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.marginSchemeIndicator) ks.afatipid = strproc.FindIntegerParam(param, "marginSchemeVat", 0);
                          if (item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatAmountMismatch || item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.noVatCharge) ks.afatipid = strproc.FindIntegerParam(param, "marginSchemeNoVat", 0);
                          ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateNetData.vatRateNetAmountHUF;
                          ks.s70 = 0;
                          ks.s60 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateNetData.vatRateNetAmountHUF;
                          if (rvp.biz.devrovnev != "HUF") ks.devertek = item4.vatRateNetData.vatRateNetAmount; else ks.devertek = 0;
                          ks.devafa = 0;
                          ks.devnetto = 0;
                          ks.s25 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 0, strproc.FindStringParam(param, "ellenszla", ""), "") : strproc.FindStringParam(param, "ellenszla", "");
                          ks.s45 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 1, "", ks.s25) : "";
                          // Non-taxed summary rates get 4 for small-business invoices and 3
                          // otherwise.
                          if (invoice.invoiceHead.invoiceDetail.smallBusinessIndicator) ks.afagyujt = "4"; else ks.afagyujt = "3";
                        }
                        ks.s35 = rvp.biz.bizonylat_szama;
                        ks.s40 = cs ? null : rvp.biz.bizonylat_szama;
                        ks.s85 = rvp.biz.esedekesseg_kelte;
                        ks.devrovnev = rvp.biz.devrovnev;
                        ks.kerekit = 0;
                        ks.afadat = rvp.biz.teljesites_datuma;
                        ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                        ks.devarf = "C";
                        if (rvp.biz.devrovnev != "HUF") ks.bankid = strproc.FindIntegerParam(id3.hpparam, "bankid", 0); else ks.bankid = 0;
                        ks.valos = 1;
                        ks.kruserid = prgvar.Aktuseradat.kruserid;
                        ks.sorszam = "";
                        ks.kipontoz = 0;
                        ks.bizonylatid = rvp.biz.bizonylatid;
                        ks.vegleges = 0;
                        ks.kereszt = 1;
                        // foa now also includes the gross of each summary line.
                        foa = foa + (ks.s60 ?? 0);
                        if (cs00fillisvegleges)
                        {
                          ks.s30 = null;
                          ks.s55 = 0;
                          ks.afatipid = 0;
                          ks.s65 = 0;
                          ks.s70 = 0;
                          ks.devafa = 0;
                          ks.devnetto = 0;
                          ks.afadat = null;
                          ks.afagyujt = null;
                        }
                        ent.kontirsavr.Add(ks);
                      }
                    }
                    // Gross reconciliation runs only for HUF invoices. It sits inside the loop
                    // over summary items, so it runs after each item's rates have been booked.
                    if (rvp.biz.devrovnev == "HUF")
                    {
                      if (invoice.invoiceSummary.summaryGrossData != null)
                      {
                        // With gross data present, foa2 is the invoice's HUF gross, passed through
                        // mker with 0 when bfor is set.
                        foa2 = invoice.invoiceSummary.summaryGrossData.invoiceGrossAmountHUF;
                        if (strproc.FindBooleanParam(param, "bfor", false)) foa2 = strproc.mker(foa2, 0);
                      }
                      else
                      {
                        foreach (var item2 in invoice.invoiceSummary.Items)
                        {
                          var its = item2 as navonline30.SummaryNormalType;
                          // Without gross data, foa2 adds up net and VAT of the summary items.
                          // Unless fgf is set, foa2 is then replaced by foa, the total actually
                          // posted, so no difference line can arise.
                          foa2 = foa2 + its.invoiceNetAmountHUF + its.invoiceVatAmountHUF;
                        }
                        if (strproc.FindBooleanParam(param, "bfor", false)) foa2 = strproc.mker(foa2, 0);
                        if (!strproc.FindBooleanParam(param, "fgf", false)) foa2 = foa;
                      }
                      var cb = ent.bizonylat.FirstOrDefault(w => w.bizonylatid == rvp.biz.bizonylatid);
                      // The voucher gross is overwritten with foa2 on the voucher reloaded from
                      // ent.bizonylat by id.
                      cb.bizonylat_brutto = foa2;
                      // With bwa set, a difference line books foa - foa2 when gross data exists
                      // (or fgf is set) and the two differ. Example: posted 12701 against a gross
                      // of 12700 gives ks60 1, s20 "3" and s60 1; posted 12699 gives ks60 -1, s20
                      // "2" and s60 1.
                      if (strproc.FindBooleanParam(param, "bwa", false) && (invoice.invoiceSummary.summaryGrossData != null || strproc.FindBooleanParam(param, "fgf", false)) && foa2 != foa)
                      {
                        decimal ks60 = foa - foa2;
                        var ks = new kontirsavr();
                        var id2 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                        if (id2.idoszak_azonosito != prgvar.Aktidoszak_id && string.IsNullOrWhiteSpace(navwarn))
                        {
                          navwarn = "Figyelem! A bizonylat dátumának megfelelő üzleti időszak nem egyezik a válasz bizonylatában szereplő időszakkal.";
                        }
                        ks.idoszak_azonosito = id2.idoszak_azonosito;
                        ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH)) ? (short)1 : (short)4;
                        ks.fiokkod = fiokkod;
                        ks.programkod = 0;
                        ks.sorazonosito = 0;
                        ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                        ks.s20 = ks60 > 0 ? "3" : "2";
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                        {
                          // Accounts for the difference line. Cash invoices use s25ec (posted sum
                          // higher) or s25eu (lower) against the HUF cash desk. Other invoices use
                          // belf_forint_sz against s25ec when the posted sum is higher, and s25eu
                          // against belf_forint_sz when it is lower.
                          ks.s25 = ks60 > 0 ? strproc.FindStringParam(param, "s25ec", "") : strproc.FindStringParam(param, "s25eu", "");
                        }
                        else
                        {
                          ks.s25 = ks60 > 0 ? strproc.FindStringParam(param, "belf_forint_sz", "") : strproc.FindStringParam(param, "s25eu", "");
                        }
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                        {
                          ks.s27 = strproc.FindStringParam(param, "huf_penztar", "");
                        }
                        else
                        {
                          ks.s27 = ks60 > 0 ? strproc.FindStringParam(param, "s25ec", "") : strproc.FindStringParam(param, "belf_forint_sz", "");
                        }
                        ks.s55 = 0;
                        ks.afatipid = 0;
                        // The direction is held in s20, so the amount is stored without its sign.
                        ks.s60 = Math.Abs(ks60);
                        ks.s65 = 0;
                        ks.s70 = 0;
                        ks.devertek = 0;
                        ks.devnetto = 0;
                        ks.devafa = 0;
                        ks.partnerid = (int?)pt;
                        ks.s45 = "";
                        ks.s35 = rvp.biz.bizonylat_szama;
                        // Unlike the other lines, s40 holds the invoice number even for cash
                        // invoices.
                        ks.s40 = rvp.biz.bizonylat_szama;
                        ks.s50 = null;
                        ks.s85 = rvp.biz.esedekesseg_kelte;
                        ks.devrovnev = rvp.biz.devrovnev;
                        ks.kerekit = 0;
                        ks.afadat = rvp.biz.teljesites_datuma;
                        ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                        ks.devarf = "C";
                        ks.bankid = 0;
                        ks.valos = 1;
                        ks.kruserid = prgvar.Aktuseradat.kruserid;
                        ks.sorszam = "";
                        ks.kipontoz = 0;
                        ks.bizonylatid = rvp.biz.bizonylatid;
                        ks.vegleges = 0;
                        ks.kereszt = 1;
                        if (cs00fillisvegleges)
                        {
                          ks.s30 = null;
                          ks.s55 = 0;
                          ks.afatipid = 0;
                          ks.s65 = 0;
                          ks.s70 = 0;
                          ks.devafa = 0;
                          ks.devnetto = 0;
                          ks.afadat = null;
                          ks.afagyujt = null;
                        }
                        ent.kontirsavr.Add(ks);

                      }
                    }
                  }
                  // For an invoice that references an original, a kapcsf row links the original
                  // number to this invoice's number, each cut to 30 characters by SafeSubstring,
                  // with mgj set to M. It is added only when the query finds no row with the same
                  // four values.
                  if (invoice.invoiceReference != null)
                  {
                    var rv2 = new { kf = new kapcsf() };
                    rv2.kf.partnerid = pt;
                    rv2.kf.s35 = nszla.originalinvoicenumber.SafeSubstring(0, 30);
                    rv2.kf.s35_1 = rvp.biz.bizonylat_szama.SafeSubstring(0, 30);
                    rv2.kf.mgj = "M";
                    var kapcsxxx = ent.kapcsf.FirstOrDefault(w => w.partnerid == rv2.kf.partnerid && w.s35 == rv2.kf.s35 && w.s35_1 == rv2.kf.s35_1 && w.mgj == rv2.kf.mgj);
                    if (kapcsxxx == null) ent.kapcsf.Add(rv2.kf);
                  }
                }

                // Simplified invoices carry gross amounts with a VAT content share instead of net
                // and rate, so net and VAT are derived from the gross.
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline30.InvoiceCategoryType.SIMPLIFIED)
                {
                  foreach(var item in invoice.invoiceLines.line)
                  {
                    if (item.advanceData?.advanceIndicator??false)
                    {
                      var ff = (item.Item as navonline30.LineAmountsSimplifiedType);
                      foreach(var it in invoice.invoiceSummary.Items)
                      {
                        // A line's VAT content is its vatContent value, or 0 for any other choice.
                        // Summary items with the same content have the advance line's gross taken
                        // off in both currencies.
                        var focs = ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatContent ? Convert.ToDecimal(ff.lineVatRate.Item) : 0;
                        if (((it as navonline30.SummarySimplifiedType).vatRate.ItemElementName == navonline30.ItemChoiceType2.vatContent ? Convert.ToDecimal((it as navonline30.SummarySimplifiedType).vatRate.Item) : 0) == focs)
                        {
                          (it as navonline30.SummarySimplifiedType).vatContentGrossAmount = (it as navonline30.SummarySimplifiedType).vatContentGrossAmount - ff.lineGrossAmountSimplified;
                          (it as navonline30.SummarySimplifiedType).vatContentGrossAmountHUF = (it as navonline30.SummarySimplifiedType).vatContentGrossAmountHUF - ff.lineGrossAmountSimplifiedHUF;
                        }
                      }
                      var ks = new kontirsavr();
                      var id3 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                      if (id3.idoszak_azonosito != prgvar.Aktidoszak_id && string.IsNullOrWhiteSpace(navwarn))
                      {
                        navwarn = "Figyelem! A bizonylat dátumának megfelelő üzleti időszak nem egyezik a válasz bizonylatában szereplő időszakkal.";
                      }
                      ks.idoszak_azonosito = id3.idoszak_azonosito;
                      ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH)) ? (short)1 : (short)4;
                      ks.fiokkod = fiokkod;
                      ks.programkod = 0;
                      ks.sorazonosito = 0;
                      ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                      ks.s20 = "2";
                      // Advance lines of simplified invoices use the ellenszla parameter as
                      // counter account; GetPrevEllenszla is not consulted for them.
                      ks.s25 = strproc.FindStringParam(param, "ellenszla", "");
                      if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                      {
                        if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                      }
                      else
                      {
                        if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                      }
                        ks.s30 = strproc.FindStringParam(param, "normalafa", "");
                      decimal g = ff.lineVatRate.ItemElementName == navonline30.ItemChoiceType2.vatContent ? Convert.ToDecimal(ff.lineVatRate.Item) : 0;
                      // The VAT content share g is turned back into a rate: g / (1 - g) * 100,
                      // passed through mker with 0. Example: g 0.2126 gives 0.2126 / 0.7874 * 100,
                      // about 27.0003.
                      ks.s55 = strproc.mker(g / (1 - g) * 100, 0);
                      ks.afatipid = csakervenyes ? afakulcs_afatipidje_csakervenyes(ent, (decimal)ks.s55) : afakulcs_afatipidje(ent, (decimal)ks.s55);
                      decimal fg = Convert.ToDecimal(ff.lineGrossAmountSimplifiedHUF.ToString().Replace(".", ","));
                      decimal fg2 = Convert.ToDecimal(ff.lineGrossAmountSimplified.ToString().Replace(".", ","));
                      // VAT is mker(gross * g, 0) and net is the gross minus that VAT, so s60
                      // equals the HUF gross unless both are zeroed for a foreign-currency cash
                      // invoice. Example: a gross of 12700 with g 0.2126 gives 12700 * 0.2126 =
                      // 2700.02 before mker.
                      ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : fg - strproc.mker(fg * g, 0);
                      ks.s70 = rvp.biz.devrovnev != "HUF" & cs ? 0 : strproc.mker(fg * g, 0);
                      ks.s60 = ks.s65 + ks.s70;
                      // Currency amounts follow the same split, with mker at 2.
                      if (rvp.biz.devrovnev != "HUF") ks.devnetto = fg2 - strproc.mker(fg2 * g, 2); else ks.devnetto = 0;
                      if (rvp.biz.devrovnev != "HUF") ks.devafa = strproc.mker(fg2 * g, 2); else ks.devafa = 0;
                      ks.devertek = ks.devnetto + ks.devafa;
                      // A negative net is marked -10, otherwise 10.
                      if ((decimal)ks.s65 < 0) ks.afagyujt = "-10"; else ks.afagyujt = "10";

                      ks.s35 = rvp.biz.bizonylat_szama;
                      ks.s40 = cs ? null : rvp.biz.bizonylat_szama;
                      ks.s45 = "";
                      ks.partnerid = (int?)pt;
                      ks.s85 = rvp.biz.esedekesseg_kelte;
                      ks.devrovnev = rvp.biz.devrovnev;
                      ks.kerekit = 0;
                      ks.afadat = rvp.biz.teljesites_datuma;
                      ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                      ks.devarf = "C";
                      if (rvp.biz.devrovnev != "HUF") ks.bankid = strproc.FindIntegerParam(id3.hpparam, "bankid", 0);
                      else ks.bankid = 0;
                      ks.valos = 1;
                      ks.kruserid = prgvar.Aktuseradat.kruserid;
                      ks.sorszam = "";
                      ks.kipontoz = 0;
                      ks.bizonylatid = rvp.biz.bizonylatid;
                      ks.vegleges = 0;
                      ks.kereszt = 1;
                      if (cs00fillisvegleges)
                      {
                        ks.s30 = null;
                        ks.s55 = 0;
                        ks.afatipid = 0;
                        ks.s65 = 0;
                        ks.s70 = 0;
                        ks.devafa = 0;
                        ks.devnetto = 0;
                        ks.afadat = null;
                        ks.afagyujt = null;
                      }
                      ent.kontirsavr.Add(ks);
                    }
                  }
                  // Second pass for simplified invoices: one line for each summary item whose
                  // remaining gross is nonzero. No foa total or gross reconciliation is kept for
                  // this category, so the voucher gross stays as it was set from summaryGrossData.
                  foreach (var item in invoice.invoiceSummary.Items)
                  {
                    var ss = item as navonline30.SummarySimplifiedType;
                    // Gross amounts go through ToString and the dot-to-comma parse, which returns
                    // their values only under a comma-decimal culture.
                    decimal focshuf = Convert.ToDecimal(ss.vatContentGrossAmountHUF.ToString().Replace(".", ","));
                    decimal foccur = Convert.ToDecimal(ss.vatContentGrossAmount.ToString().Replace(".", ","));
                    if ((rvp.biz.devrovnev == "HUF" && focshuf != 0) || (rvp.biz.devrovnev != "HUF" && foccur != 0))
                    {
                      var item4 = ss;
                      var ks = new kontirsavr();
                      var id3 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                      if (id3.idoszak_azonosito != prgvar.Aktidoszak_id && string.IsNullOrWhiteSpace(navwarn))
                      {
                        navwarn = "Figyelem! A bizonylat dátumának megfelelő üzleti időszak nem egyezik a válasz bizonylatában szereplő időszakkal.";
                      }
                      ks.idoszak_azonosito = id3.idoszak_azonosito;
                      ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH)) ? (short)1 : (short)4;
                      ks.fiokkod = fiokkod;
                      ks.programkod = 0;
                      ks.sorazonosito = 0;
                      ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                      ks.s20 = "2";
                      if (invoice.invoiceHead.invoiceDetail.paymentMethod == (navonline30.PaymentMethodType.CASH))
                      {
                        if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                      }
                      else
                      {
                        if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                      }
                      ks.s30 = cashaccountingindicator && !cs ? strproc.FindStringParam(param, "penzforgafa", "") : strproc.FindStringParam(param, "normalafa", "");
                      decimal ategyala = item4.vatRate.ItemElementName == navonline30.ItemChoiceType2.vatContent ? Convert.ToDecimal(item4.vatRate.Item) : 0;
                      // The same rate reconstruction as for advance lines, here from the summary's
                      // vatContent (0 for other choices).
                      ks.s55 = strproc.mker(ategyala / (1 - ategyala) * 100, 0);
                      ks.afatipid = csakervenyes ? afakulcs_afatipidje_csakervenyes(ent, (decimal)ks.s55) : afakulcs_afatipidje(ent, (decimal)ks.s55);
                      // The same gross split as for advance lines, so s60 again equals the
                      // remaining HUF gross.
                      ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : focshuf - strproc.mker(focshuf * ategyala, 0);
                      ks.s70 = rvp.biz.devrovnev != "HUF" & cs ? 0 : strproc.mker(focshuf * ategyala, 0);
                      ks.s60 = ks.s65 + ks.s70;
                      if (rvp.biz.devrovnev != "HUF") ks.devnetto = foccur - strproc.mker(foccur * ategyala, 2); else ks.devnetto = 0;
                      if (rvp.biz.devrovnev != "HUF") ks.devafa = strproc.mker(foccur * ategyala, 2); else ks.devafa = 0;
                      ks.devertek = ks.devnetto + ks.devafa;
                      ks.partnerid = (int?)pt;
                      // Summary lines of simplified invoices pick their accounts and afagyujt
                      // through GetPrevEllenszla, as the normal summary lines do.
                      ks.s25 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 0, strproc.FindStringParam(param, "ellenszla", ""), "") : strproc.FindStringParam(param, "ellenszla", "");
                      ks.s45 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 1, "", ks.s25) : "";
                      if (invoice.invoiceHead.invoiceDetail.smallBusinessIndicator) ks.afagyujt = "4"; else ks.afagyujt = GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 2, "3", ks.s25);
                      ks.s35 = rvp.biz.bizonylat_szama;
                      ks.s40 = cs ? null : rvp.biz.bizonylat_szama;
                      ks.s85 = rvp.biz.esedekesseg_kelte;
                      ks.devrovnev = rvp.biz.devrovnev;
                      ks.kerekit = 0;
                      ks.afadat = rvp.biz.teljesites_datuma;
                      ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                      ks.devarf = "C";
                      if (rvp.biz.devrovnev != "HUF") ks.bankid = strproc.FindIntegerParam(id3.hpparam, "bankid", 0); else ks.bankid = 0;
                      ks.valos = 1;
                      ks.kruserid = prgvar.Aktuseradat.kruserid;
                      ks.sorszam = "";
                      ks.kipontoz = 0;
                      ks.bizonylatid = rvp.biz.bizonylatid;
                      ks.vegleges = 0;
                      ks.kereszt = 1;
                      if (cs00fillisvegleges)
                      {
                        ks.s30 = null;
                        ks.s55 = 0;
                        ks.afatipid = 0;
                        ks.s65 = 0;
                        ks.s70 = 0;
                        ks.devafa = 0;
                        ks.devnetto = 0;
                        ks.afadat = null;
                        ks.afagyujt = null;
                      }
                      ent.kontirsavr.Add(ks);
                    }
                  }
                  // The same kapcsf link as for NORMAL and AGGREGATE invoices.
                  if (invoice.invoiceReference != null)
                  {
                    var rv2 = new { kf = new kapcsf() };
                    rv2.kf.partnerid = pt;
                    rv2.kf.s35 = nszla.originalinvoicenumber.SafeSubstring(0, 30);
                    rv2.kf.s35_1 = rvp.biz.bizonylat_szama.SafeSubstring(0, 30);
                    rv2.kf.mgj = "M";
                    var kapcsxxx = ent.kapcsf.FirstOrDefault(w => w.partnerid == rv2.kf.partnerid && w.s35 == rv2.kf.s35 && w.s35_1 == rv2.kf.s35_1 && w.mgj == rv2.kf.mgj);
                    if (kapcsxxx == null) ent.kapcsf.Add(rv2.kf);
                  }
                }
              }
            }
          }
          else
          {
            // Older model: the same flow with the navonline types, except that only NORMAL and
            // SIMPLIFIED invoices are booked, no period mismatch warning is set, and
            // cs00fillisvegleges is neither read nor applied.
            if (on.InvoiceData.invoiceMain.Items.Length != 0 && on.InvoiceData.invoiceMain.Items[0].GetType().Name == "InvoiceType")
            {
              navonline.InvoiceType invoice = on.InvoiceData.invoiceMain.Items[0] as navonline.InvoiceType;

              if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.NORMAL || invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.SIMPLIFIED)
              {
                var rvp = new { biz = new bizonylat() };
                var cashaccountingindicator = invoice.invoiceHead.invoiceDetail.cashAccountingIndicator?.ToLower() == "true";
                var cs = strproc.FindBooleanParam(param, "cs", false);
                // Payment method handling, option reading and the skip checks match the v3 branch.
                if (on.Invoicexml.Contains("paymentMethod"))
                {
                  cs = invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH;
                }
                else
                {
                  invoice.invoiceHead.invoiceDetail.paymentMethod = cs ? navonline.PaymentMethodType.CASH : navonline.PaymentMethodType.TRANSFER;
                }
                int bid = strproc.FindIntegerParam(param, "bid", 0);
                int auto = strproc.FindIntegerParam(param, "auto", 0);
                if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH && !cashis)
                  return true;
                navonlineszla nszla2 = ent.navonlineszla.FirstOrDefault(w => w.transactionid == trid && w.invoicenumber == bszam);
                if (nszla2 != null)
                  return true;
                // The partner lookup goes through Navonlinepartner for this model; 0 again skips
                // the invoice.
                int pt = Navonlinepartner(ent, on.InvoiceData);
                if (pt == 0)
                  return true;

                if (invoice.invoiceLines == null)
                  return true;

                bool kiss = strproc.FindBooleanParam(param, "kiss", true);

                rvp.biz.kruserid = prgvar.Aktuseradat.kruserid;
                // Header fields are filled from the older model as in the v3 branch; netto comes
                // from the first summary item, and only for NORMAL invoices.
                rvp.biz.bizonylat_szama = on.InvoiceData.invoiceNumber;
                rvp.biz.bizonylat_brutto = invoice.invoiceSummary.summaryGrossData != null ? invoice.invoiceSummary.summaryGrossData.invoiceGrossAmountHUF : 0;
                rvp.biz.bizonylat_netto = invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.NORMAL ? ((navonline.SummaryNormalType)invoice.invoiceSummary.Items[0]).invoiceNetAmountHUF : 0;
                rvp.biz.bizonylat_datuma = (kiss && !string.IsNullOrWhiteSpace(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate)) ? Convert.ToDateTime(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate) : on.InvoiceData.invoiceIssueDate;
                rvp.biz.teljesites_datuma = (!string.IsNullOrWhiteSpace(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate)) ? Convert.ToDateTime(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate) : on.InvoiceData.invoiceIssueDate;
                rvp.biz.esedekesseg_kelte = string.IsNullOrWhiteSpace(invoice.invoiceHead.invoiceDetail.paymentDate) ? ((rvp.biz.bizonylat_datuma > rvp.biz.teljesites_datuma) ? rvp.biz.bizonylat_datuma : rvp.biz.teljesites_datuma) : Convert.ToDateTime(invoice.invoiceHead.invoiceDetail.paymentDate);
                rvp.biz.partnerid = (int?)pt;
                rvp.biz.deviza_netto = invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.NORMAL ? invoice.invoiceHead.invoiceDetail.currencyCode == "HUF" ? 0 : ((navonline.SummaryNormalType)invoice.invoiceSummary.Items[0]).invoiceNetAmount : (decimal?)0;
                rvp.biz.deviza_brutto = invoice.invoiceHead.invoiceDetail.currencyCode == "HUF" ? 0 : invoice.invoiceSummary.summaryGrossData != null ? invoice.invoiceSummary.summaryGrossData.invoiceGrossAmount : 0;
                rvp.biz.vege_e = 0;
                rvp.biz.vege_k = 0;
                rvp.biz.vege_p = 0;
                rvp.biz.biztip = invoice.invoiceHead.invoiceDetail.smallBusinessIndicator ? (short)1 : (short)0;
                rvp.biz.sorszam = string.Empty;
                rvp.biz.devrovnev = invoice.invoiceHead.invoiceDetail.currencyCode;

                var id = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                if (id.idoszak_azonosito == 0)
                {
                  err = err + "Nincsen üzleti időszak nyitva a bizonylat dátumához (" + Convert.ToDateTime(rvp.biz.bizonylat_datuma).ToString("yyyy.MM.dd") + "), ezért a feldolgozás megszakadt" + Environment.NewLine;
                  return false;
                }


                // As above, the lines that follow use the new voucher id on rvp.biz.
                BizonylatUjModi(ent, rvp.biz, 0);

                if (bid != 0)
                {
                  var cb = ent.bizonylat.FirstOrDefault(w => w.bizonylatid == rvp.biz.bizonylatid);
                  if (bid == 1) cb.sorszam = cb.bizonylat_egyedi_azonosito;
                  if (bid == 2)
                  {
                    short bt = invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH ? (short)1 : (short)4;
                    cb.sorszam = (string.Format((bt == 1 ? "K-" : "M-") + "{0}{1}/{2}/", Convert.ToDateTime(rvp.biz.bizonylat_datuma).Year.ToString().Substring(2, 2), Convert.ToDateTime(rvp.biz.bizonylat_datuma).Month.ToString().strzero(2), Getiktatoszam(ent, (short)Convert.ToDateTime(rvp.biz.bizonylat_datuma).Year, (short)Convert.ToDateTime(rvp.biz.bizonylat_datuma).Month, bt, bt == 1 ? "K-" : "M-")));
                  }
                }
                // The same navonlineszla record as in the v3 branch, recording the invoice as
                // imported.
                navonlineszla nszla = new navonlineszla();
                nszla.transactionid = trid;
                nszla.bizonylatid = rvp.biz.bizonylatid;
                nszla.invoicenumber = bszam;
                nszla.invoicedirection = 0;
                if (on.Invoicexml.Contains("paymentMethod"))
                {
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH) nszla.paymentmethod = 0;
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.TRANSFER) nszla.paymentmethod = 1;
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CARD) nszla.paymentmethod = 2;
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.VOUCHER) nszla.paymentmethod = 3;
                  if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.OTHER) nszla.paymentmethod = 4;
                }
                else
                {
                  nszla.paymentmethod = -1;
                }
                nszla.invoiceissuedate = on.InvoiceData.invoiceIssueDate;
                nszla.invoicedeliverydate = Convert.ToDateTime(invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate);
                nszla.originalinvoicenumber = invoice.invoiceReference != null ? invoice.invoiceReference.originalInvoiceNumber : null;
                nszla.insdate = on.invoice.invoiceDataResult.auditData.insdate;
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.NORMAL) nszla.invoicecategory = 0;
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.SIMPLIFIED) nszla.invoicecategory = 1;
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.AGGREGATE) nszla.invoicecategory = 2;
                nszla.version = on.invoice.invoiceDataResult.auditData.originalRequestVersion;
                nszla.invoicexml = on.Invoicexml;
                ent.navonlineszla.Add(nszla);

                // Only NORMAL invoices reach the per-rate booking here, since this branch's
                // category filter has no AGGREGATE.
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.NORMAL)
                {
                  decimal foa = 0, foa2 = 0;
                  // invoiceLines is iterated directly, and advanceIndicator is a plain bool in
                  // this model.
                  foreach (var item in invoice.invoiceLines)
                  {
                    if (item.advanceIndicator)
                    {
                      var ff = item.Item as navonline.LineAmountsNormalType;
                      foreach (var it in invoice.invoiceSummary.Items)
                      {
                        foreach (var itt in (it as navonline.SummaryNormalType).summaryByVatRate)
                        {
                          // Advance amounts are taken off matching summary rates exactly as in the
                          // v3 branch.
                          if (itt.vatRate.ItemElementName.ToString().ToUpper() == ff.lineVatRate.ItemElementName.ToString().ToUpper() && itt.vatRate.Item.ToString().ToUpper() == ff.lineVatRate.Item.ToString().ToUpper())
                          {
                            if (invoice.invoiceHead.invoiceDetail.currencyCode == "HUF")
                            {
                              itt.vatRateNetData.vatRateNetAmountHUF = itt.vatRateNetData.vatRateNetAmountHUF - ff.lineNetAmountData.lineNetAmountHUF;
                              if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.vatPercentage)
                              {
                                decimal d = Convert.ToDecimal(ff.lineVatRate.Item.ToString().Replace(".", ","));
                                itt.vatRateVatData.vatRateVatAmountHUF = itt.vatRateVatData.vatRateVatAmountHUF - ff.lineNetAmountData.lineNetAmountHUF * d;
                              }
                            }
                            else
                            {
                              itt.vatRateNetData.vatRateNetAmountHUF = itt.vatRateNetData.vatRateNetAmountHUF - ff.lineNetAmountData.lineNetAmountHUF;
                              itt.vatRateNetData.vatRateNetAmount = itt.vatRateNetData.vatRateNetAmount - ff.lineNetAmountData.lineNetAmount;
                              if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.vatPercentage)
                              {
                                decimal d = Convert.ToDecimal(ff.lineVatRate.Item.ToString().Replace(".", ","));
                                itt.vatRateVatData.vatRateVatAmountHUF = itt.vatRateVatData.vatRateVatAmountHUF - ff.lineNetAmountData.lineNetAmountHUF * d;
                                itt.vatRateVatData.vatRateVatAmount = itt.vatRateVatData.vatRateVatAmount - ff.lineNetAmountData.lineNetAmount * d;
                              }
                            }
                          }
                        }
                      }



                      var ks = new kontirsavr();
                      var id3 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                      // GetIdoszak is still called for each line, but without the navwarn check.
                      ks.idoszak_azonosito = id3.idoszak_azonosito;
                      ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH) ? (short)1 : (short)4;
                      ks.fiokkod = fiokkod;
                      ks.programkod = 0;
                      ks.sorazonosito = 0;
                      ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                      ks.s20 = "2";
                      ks.s25 = strproc.FindStringParam(param, "ellenszla", "");
                      // The VAT kinds of this model are reverse charge, percentage, and the
                      // exempt, out-of-scope, marginSchemeVat and marginSchemeNoVat kinds, each of
                      // the last four with its own afatipid parameter.
                      if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.vatDomesticReverseCharge)
                      {
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                        {
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                        }
                        else
                        {
                          ks.s27 = strproc.FindStringParam(param, "belf_ford_sz", "");
                        }
                        ks.s55 = 0;
                        ks.afatipid = 0;
                        ks.s60 = rvp.biz.devrovnev != "HUF" & cs ? 0 : ff.lineNetAmountData.lineNetAmountHUF;
                        ks.s65 = 0;
                        ks.s70 = 0;
                        if (rvp.biz.devrovnev != "HUF") ks.devertek = ff.lineNetAmountData.lineNetAmount; else ks.devertek = 0;
                        ks.devnetto = 0;
                        ks.devafa = 0;
                      }
                      if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.vatPercentage)
                      {
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                        {
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                        }
                        else
                        {
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                        }
                        ks.s30 = strproc.FindStringParam(param, "normalafa", "");
                        ks.s55 = Convert.ToDecimal(ff.lineVatRate.Item.ToString().Replace(".", ",")) * 100;
                        ks.afatipid = csakervenyes ? afakulcs_afatipidje_csakervenyes(ent, (decimal)ks.s55) : afakulcs_afatipidje(ent, (decimal)ks.s55);
                        ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : ff.lineNetAmountData.lineNetAmountHUF;
                        // VAT is recomputed from the net with foj: a net of 10000 at 27 gives
                        // 2700.
                        ks.s70 = ks.s65 * ks.s55 / foj;
                        ks.s60 = ks.s65 + ks.s70;
                        if (rvp.biz.devrovnev != "HUF") ks.devnetto = ff.lineNetAmountData.lineNetAmount; else ks.devnetto = 0;
                        if (rvp.biz.devrovnev != "HUF") ks.devafa = ff.lineNetAmountData.lineNetAmount * ks.s55 / foj; else ks.devafa = 0;
                        ks.devertek = ks.devnetto + ks.devafa;
                        if ((decimal)ks.s65 < 0) ks.afagyujt = "-10"; else ks.afagyujt = "10";
                      }
                      if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.vatExemption || ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.vatOutOfScope || ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.marginSchemeVat || ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.marginSchemeNoVat)
                      {
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                        {
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                        }
                        else
                        {
                          if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                        }
                        ks.s30 = strproc.FindStringParam(param, "normalafa", "");
                        ks.s55 = 0;
                        if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.vatExemption) ks.afatipid = strproc.FindIntegerParam(param, "vatExemption", 0);
                        if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.vatOutOfScope) ks.afatipid = strproc.FindIntegerParam(param, "vatOutOfScope", 0);
                        if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.marginSchemeVat) ks.afatipid = strproc.FindIntegerParam(param, "marginSchemeVat", 0);
                        if (ff.lineVatRate.ItemElementName == navonline.ItemChoiceType1.marginSchemeNoVat) ks.afatipid = strproc.FindIntegerParam(param, "marginSchemeNoVat", 0);
                        ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : ff.lineNetAmountData.lineNetAmountHUF;
                        ks.s70 = 0;
                        ks.s60 = rvp.biz.devrovnev != "HUF" & cs ? 0 : ff.lineNetAmountData.lineNetAmountHUF;
                        if (rvp.biz.devrovnev != "HUF") ks.devertek = ff.lineNetAmountData.lineNetAmount; else ks.devertek = 0;
                        ks.devafa = 0;
                        ks.devnetto = 0;
                        ks.afagyujt = "3";
                      }
                      ks.s35 = rvp.biz.bizonylat_szama;
                      ks.s40 = cs ? null : rvp.biz.bizonylat_szama;
                      ks.s45 = "";
                      ks.partnerid = (int?)pt;
                      ks.s85 = rvp.biz.esedekesseg_kelte;
                      ks.devrovnev = rvp.biz.devrovnev;
                      ks.kerekit = 0;
                      ks.afadat = rvp.biz.teljesites_datuma;
                      ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                      ks.devarf = "C";
                      if (rvp.biz.devrovnev != "HUF") ks.bankid = strproc.FindIntegerParam(id3.hpparam, "bankid", 0);
                      else ks.bankid = 0;
                      ks.valos = 1;
                      ks.kruserid = prgvar.Aktuseradat.kruserid;
                      ks.sorszam = "";
                      ks.kipontoz = 0;
                      ks.bizonylatid = rvp.biz.bizonylatid;
                      ks.vegleges = 0;
                      ks.kereszt = 1;
                      // foa counts the advance lines toward the posted total.
                      foa = foa + (ks.s60 ?? 0);
                      ent.kontirsavr.Add(ks);

                    }
                  }
                  // Second pass over summary rates with a nonzero remaining net, as in the v3
                  // branch.
                  foreach (var item in invoice.invoiceSummary.Items)
                  {
                    var ss = item as navonline.SummaryNormalType;
                    List<navonline.SummaryByVatRateType> bla = ss.summaryByVatRate.ToList();
                    foreach (var item2 in bla)
                    {
                      if ((rvp.biz.devrovnev == "HUF" && item2.vatRateNetData.vatRateNetAmountHUF != 0) || (rvp.biz.devrovnev != "HUF" && item2.vatRateNetData.vatRateNetAmount != 0))
                      {
                        var item4 = item2;
                        var ks = new kontirsavr();
                        var id3 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                        ks.idoszak_azonosito = id3.idoszak_azonosito;
                        ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH) ? (short)1 : (short)4;
                        ks.fiokkod = fiokkod;
                        ks.programkod = 0;
                        ks.sorazonosito = 0;
                        ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                        ks.s20 = "2";
                        ks.partnerid = (int?)pt;
                        if (item4.vatRate.ItemElementName == navonline.ItemChoiceType1.vatDomesticReverseCharge)
                        {
                          if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                          }
                          else
                          {
                            ks.s27 = strproc.FindStringParam(param, "belf_ford_sz", "");
                          }
                          ks.s55 = 0;
                          ks.afatipid = 0;
                          ks.s60 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateNetData.vatRateNetAmountHUF;
                          ks.s65 = 0;
                          ks.s70 = 0;
                          if (rvp.biz.devrovnev != "HUF") ks.devertek = item4.vatRateNetData.vatRateNetAmount; else ks.devertek = 0;
                          ks.devnetto = 0;
                          ks.devafa = 0;
                          ks.s25 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 0, strproc.FindStringParam(param, "ellenszla", ""), "") : strproc.FindStringParam(param, "ellenszla", "");
                          ks.s45 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 1, "", ks.s25) : "";
                        }
                        if (item4.vatRate.ItemElementName == navonline.ItemChoiceType1.vatPercentage)
                        {
                          if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                          }
                          else
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                          }
                          // penzforgafa is used for cash-accounting invoices not paid in cash, and
                          // normalafa otherwise.
                          ks.s30 = cashaccountingindicator && !cs ? strproc.FindStringParam(param, "penzforgafa", "") : strproc.FindStringParam(param, "normalafa", "");
                          ks.s55 = Convert.ToDecimal(item4.vatRate.Item.ToString().Replace(".", ",")) * 100;
                          ks.afatipid = csakervenyes ? afakulcs_afatipidje_csakervenyes(ent, (decimal)ks.s55) : afakulcs_afatipidje(ent, (decimal)ks.s55);
                          ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateNetData.vatRateNetAmountHUF;
                          ks.s70 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateVatData.vatRateVatAmountHUF;
                          ks.s60 = ks.s65 + ks.s70;
                          if (rvp.biz.devrovnev != "HUF") ks.devnetto = item4.vatRateNetData.vatRateNetAmount; else ks.devnetto = 0;
                          if (rvp.biz.devrovnev != "HUF") ks.devafa = item4.vatRateVatData.vatRateVatAmount; else ks.devafa = 0;
                          ks.devertek = ks.devnetto + ks.devafa;
                          ks.s25 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 0, strproc.FindStringParam(param, "ellenszla", ""), "") : strproc.FindStringParam(param, "ellenszla", "");
                          ks.s45 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 1, "", ks.s25) : "";
                          // afagyujt is 4 for small-business invoices and otherwise comes from
                          // GetPrevEllenszla mode 2, with 3 as default.
                          if (invoice.invoiceHead.invoiceDetail.smallBusinessIndicator) ks.afagyujt = "4"; else ks.afagyujt = GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 2, "3", ks.s25);
                        }
                        if (item4.vatRate.ItemElementName == navonline.ItemChoiceType1.vatExemption || item4.vatRate.ItemElementName == navonline.ItemChoiceType1.vatOutOfScope || item4.vatRate.ItemElementName == navonline.ItemChoiceType1.marginSchemeVat || item4.vatRate.ItemElementName == navonline.ItemChoiceType1.marginSchemeNoVat)
                        {
                          if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                          }
                          else
                          {
                            if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                          }
                          ks.s30 = strproc.FindStringParam(param, "normalafa", "");
                          ks.s55 = 0;
                          if (item4.vatRate.ItemElementName == navonline.ItemChoiceType1.vatExemption) ks.afatipid = strproc.FindIntegerParam(param, "vatExemption", 0);
                          if (item4.vatRate.ItemElementName == navonline.ItemChoiceType1.vatOutOfScope) ks.afatipid = strproc.FindIntegerParam(param, "vatOutOfScope", 0);
                          if (item4.vatRate.ItemElementName == navonline.ItemChoiceType1.marginSchemeVat) ks.afatipid = strproc.FindIntegerParam(param, "marginSchemeVat", 0);
                          if (item4.vatRate.ItemElementName == navonline.ItemChoiceType1.marginSchemeNoVat) ks.afatipid = strproc.FindIntegerParam(param, "marginSchemeNoVat", 0);
                          ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateNetData.vatRateNetAmountHUF;
                          ks.s70 = 0;
                          ks.s60 = rvp.biz.devrovnev != "HUF" & cs ? 0 : item4.vatRateNetData.vatRateNetAmountHUF;
                          if (rvp.biz.devrovnev != "HUF") ks.devertek = item4.vatRateNetData.vatRateNetAmount; else ks.devertek = 0;
                          ks.devafa = 0;
                          ks.devnetto = 0;
                          ks.s25 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 0, strproc.FindStringParam(param, "ellenszla", ""), "") : strproc.FindStringParam(param, "ellenszla", "");
                          ks.s45 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 1, "", ks.s25) : "";
                          if (invoice.invoiceHead.invoiceDetail.smallBusinessIndicator) ks.afagyujt = "4"; else ks.afagyujt = "3";
                        }
                        ks.s35 = rvp.biz.bizonylat_szama;
                        ks.s40 = cs ? null : rvp.biz.bizonylat_szama;
                        ks.s85 = rvp.biz.esedekesseg_kelte;
                        ks.devrovnev = rvp.biz.devrovnev;
                        ks.kerekit = 0;
                        ks.afadat = rvp.biz.teljesites_datuma;
                        ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                        ks.devarf = "C";
                        if (rvp.biz.devrovnev != "HUF") ks.bankid = strproc.FindIntegerParam(id3.hpparam, "bankid", 0); else ks.bankid = 0;
                        ks.valos = 1;
                        ks.kruserid = prgvar.Aktuseradat.kruserid;
                        ks.sorszam = "";
                        ks.kipontoz = 0;
                        ks.bizonylatid = rvp.biz.bizonylatid;
                        ks.vegleges = 0;
                        ks.kereszt = 1;
                        foa = foa + (ks.s60 ?? 0);
                        ent.kontirsavr.Add(ks);
                      }
                    }
                    // Gross reconciliation for HUF invoices follows the v3 rules: bfor, fgf and
                    // bwa decide rounding, replacement by foa and the difference line.
                    if (rvp.biz.devrovnev == "HUF")
                    {
                      if (invoice.invoiceSummary.summaryGrossData != null)
                      {
                        foa2 = invoice.invoiceSummary.summaryGrossData.invoiceGrossAmountHUF;
                        if (strproc.FindBooleanParam(param, "bfor", false)) foa2 = strproc.mker(foa2, 0);
                      }
                      else
                      {
                        foreach (var item2 in invoice.invoiceSummary.Items)
                        {
                          var its = item2 as navonline.SummaryNormalType;
                          foa2 = foa2 + its.invoiceNetAmountHUF + its.invoiceVatAmountHUF;
                        }
                        if (strproc.FindBooleanParam(param, "bfor", false)) foa2 = strproc.mker(foa2, 0);
                        if (!strproc.FindBooleanParam(param, "fgf", false)) foa2 = foa;
                      }
                      var cb = ent.bizonylat.FirstOrDefault(w => w.bizonylatid == rvp.biz.bizonylatid);
                      cb.bizonylat_brutto = foa2;
                      if (strproc.FindBooleanParam(param, "bwa", false) && (invoice.invoiceSummary.summaryGrossData != null || strproc.FindBooleanParam(param, "fgf", false)) && foa2 != foa)
                      {
                        // The difference line is built the same way, without any
                        // cs00fillisvegleges clearing.
                        decimal ks60 = foa - foa2;
                        var ks = new kontirsavr();
                        var id2 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                        ks.idoszak_azonosito = id2.idoszak_azonosito;
                        ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH) ? (short)1 : (short)4;
                        ks.fiokkod = fiokkod;
                        ks.programkod = 0;
                        ks.sorazonosito = 0;
                        ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                        ks.s20 = ks60 > 0 ? "3" : "2";
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                        {
                          ks.s25 = ks60 > 0 ? strproc.FindStringParam(param, "s25ec", "") : strproc.FindStringParam(param, "s25eu", "");
                        }
                        else
                        {
                          ks.s25 = ks60 > 0 ? strproc.FindStringParam(param, "belf_forint_sz", "") : strproc.FindStringParam(param, "s25eu", "");
                        }
                        if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                        {
                          ks.s27 = strproc.FindStringParam(param, "huf_penztar", "");
                        }
                        else
                        {
                          ks.s27 = ks60 > 0 ? strproc.FindStringParam(param, "s25ec", "") : strproc.FindStringParam(param, "belf_forint_sz", "");
                        }
                        ks.s55 = 0;
                        ks.afatipid = 0;
                        ks.s60 = Math.Abs(ks60);
                        ks.s65 = 0;
                        ks.s70 = 0;
                        ks.devertek = 0;
                        ks.devnetto = 0;
                        ks.devafa = 0;
                        ks.partnerid = (int?)pt;
                        ks.s45 = "";
                        ks.s35 = rvp.biz.bizonylat_szama;
                        ks.s40 = rvp.biz.bizonylat_szama;
                        ks.s50 = null;
                        ks.s85 = rvp.biz.esedekesseg_kelte;
                        ks.devrovnev = rvp.biz.devrovnev;
                        ks.kerekit = 0;
                        ks.afadat = rvp.biz.teljesites_datuma;
                        ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                        ks.devarf = "C";
                        ks.bankid = 0;
                        ks.valos = 1;
                        ks.kruserid = prgvar.Aktuseradat.kruserid;
                        ks.sorszam = "";
                        ks.kipontoz = 0;
                        ks.bizonylatid = rvp.biz.bizonylatid;
                        ks.vegleges = 0;
                        ks.kereszt = 1;
                        ent.kontirsavr.Add(ks);

                      }
                    }
                  }
                  // The kapcsf link is added under the same four-value check.
                  if (invoice.invoiceReference != null)
                  {
                    var rv2 = new { kf = new kapcsf() };
                    rv2.kf.partnerid = pt;
                    rv2.kf.s35 = nszla.originalinvoicenumber.SafeSubstring(0, 30);
                    rv2.kf.s35_1 = rvp.biz.bizonylat_szama.SafeSubstring(0, 30);
                    rv2.kf.mgj = "M";
                    var kapcsxxx = ent.kapcsf.FirstOrDefault(w => w.partnerid == rv2.kf.partnerid && w.s35 == rv2.kf.s35 && w.s35_1 == rv2.kf.s35_1 && w.mgj == rv2.kf.mgj);
                    if (kapcsxxx == null) ent.kapcsf.Add(rv2.kf);
                  }
                }

                // Simplified invoices in the older model read the line's VAT content from
                // lineVatContent, counted only when lineVatContentSpecified is set, and the
                // summary's content from vatContent.
                if (invoice.invoiceHead.invoiceDetail.invoiceCategory == navonline.InvoiceCategoryType.SIMPLIFIED)
                {
                  foreach (var item in invoice.invoiceLines)
                  {
                    if (item.advanceIndicator)
                    {
                      var ff = (item.Item as navonline.LineAmountsSimplifiedType);
                      foreach (var it in invoice.invoiceSummary.Items)
                      {
                        // A line without a specified content matches summary items whose
                        // vatContent is 0.
                        decimal focs = ff.lineVatContentSpecified ? ff.lineVatContent : 0;
                        if ((it as navonline.SummarySimplifiedType).vatContent == focs)
                        {
                          (it as navonline.SummarySimplifiedType).vatContentGrossAmount = (it as navonline.SummarySimplifiedType).vatContentGrossAmount - ff.lineGrossAmountSimplified;
                          (it as navonline.SummarySimplifiedType).vatContentGrossAmountHUF = (it as navonline.SummarySimplifiedType).vatContentGrossAmountHUF - ff.lineGrossAmountSimplifiedHUF;
                        }
                      }
                      var ks = new kontirsavr();
                      var id3 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                      ks.idoszak_azonosito = id3.idoszak_azonosito;
                      ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH) ? (short)1 : (short)4;
                      ks.fiokkod = fiokkod;
                      ks.programkod = 0;
                      ks.sorazonosito = 0;
                      ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                      ks.s20 = "2";
                      ks.s25 = strproc.FindStringParam(param, "ellenszla", "");
                      if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                      {
                        if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                      }
                      else
                      {
                        if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                      }
                        ks.s30 = strproc.FindStringParam(param, "normalafa", "");
                      // Rate and gross split as in the v3 simplified branch: g / (1 - g) * 100
                      // through mker with 0, VAT as mker(gross * g, 0), and net as the remainder.
                      decimal g = ff.lineVatContentSpecified ? Convert.ToDecimal(ff.lineVatContent.ToString().Replace(".", ",")) : 0;
                      ks.s55 = strproc.mker(g / (1 - g) * 100, 0);
                      ks.afatipid = csakervenyes ? afakulcs_afatipidje_csakervenyes(ent, (decimal)ks.s55) : afakulcs_afatipidje(ent, (decimal)ks.s55);
                      decimal fg = Convert.ToDecimal(ff.lineGrossAmountSimplifiedHUF.ToString().Replace(".", ","));
                      decimal fg2 = Convert.ToDecimal(ff.lineGrossAmountSimplified.ToString().Replace(".", ","));
                      ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : fg - strproc.mker(fg * g, 0);
                      ks.s70 = rvp.biz.devrovnev != "HUF" & cs ? 0 : strproc.mker(fg * g, 0);
                      ks.s60 = ks.s65 + ks.s70;
                      if (rvp.biz.devrovnev != "HUF") ks.devnetto = fg2 - strproc.mker(fg2 * g, 2); else ks.devnetto = 0;
                      if (rvp.biz.devrovnev != "HUF") ks.devafa = strproc.mker(fg2 * g, 2); else ks.devafa = 0;
                      ks.devertek = ks.devnetto + ks.devafa;
                      if ((decimal)ks.s65 < 0) ks.afagyujt = "-10"; else ks.afagyujt = "10";

                      ks.s35 = rvp.biz.bizonylat_szama;
                      ks.s40 = cs ? null : rvp.biz.bizonylat_szama;
                      ks.s45 = "";
                      ks.partnerid = (int?)pt;
                      ks.s85 = rvp.biz.esedekesseg_kelte;
                      ks.devrovnev = rvp.biz.devrovnev;
                      ks.kerekit = 0;
                      ks.afadat = rvp.biz.teljesites_datuma;
                      ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                      ks.devarf = "C";
                      if (rvp.biz.devrovnev != "HUF") ks.bankid = strproc.FindIntegerParam(id3.hpparam, "bankid", 0);
                      else ks.bankid = 0;
                      ks.valos = 1;
                      ks.kruserid = prgvar.Aktuseradat.kruserid;
                      ks.sorszam = "";
                      ks.kipontoz = 0;
                      ks.bizonylatid = rvp.biz.bizonylatid;
                      ks.vegleges = 0;
                      ks.kereszt = 1;
                      ent.kontirsavr.Add(ks);

                    }
                  }
                  // Summary pass for simplified invoices in the older model, again without a foa
                  // total or reconciliation.
                  foreach (var item in invoice.invoiceSummary.Items)
                  {
                    var ss = item as navonline.SummarySimplifiedType;
                    decimal focshuf = Convert.ToDecimal(ss.vatContentGrossAmountHUF.ToString().Replace(".", ","));
                    decimal foccur = Convert.ToDecimal(ss.vatContentGrossAmount.ToString().Replace(".", ","));
                    if ((rvp.biz.devrovnev == "HUF" && focshuf != 0) || (rvp.biz.devrovnev != "HUF" && foccur != 0))
                    {
                      var item4 = ss;
                      var ks = new kontirsavr();
                      var id3 = GetIdoszak((DateTime)rvp.biz.bizonylat_datuma);
                      ks.idoszak_azonosito = id3.idoszak_azonosito;
                      ks.konyvtip = (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH) ? (short)1 : (short)4;
                      ks.fiokkod = fiokkod;
                      ks.programkod = 0;
                      ks.sorazonosito = 0;
                      ks.s05 = Convert.ToDateTime(rvp.biz.bizonylat_datuma);
                      ks.s20 = "2";
                      if (invoice.invoiceHead.invoiceDetail.paymentMethod == navonline.PaymentMethodType.CASH)
                      {
                        if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "huf_penztar", ""); else ks.s27 = getvalutapenztar(ent, rvp.biz.devrovnev, (DateTime)rvp.biz.bizonylat_datuma);
                      }
                      else
                      {
                        if (rvp.biz.devrovnev == "HUF") ks.s27 = strproc.FindStringParam(param, "belf_forint_sz", ""); else ks.s27 = strproc.FindStringParam(param, "belf_deviza_sz", "");
                      }
                      ks.s30 = cashaccountingindicator && !cs ? strproc.FindStringParam(param, "penzforgafa", "") : strproc.FindStringParam(param, "normalafa", "");
                      // The summary vatContent is parsed through ToString with the dot-to-comma
                      // rule.
                      decimal ategyala = Convert.ToDecimal(item4.vatContent.ToString().Replace(".", ","));
                      ks.s55 = strproc.mker(ategyala / (1 - ategyala) * 100, 0);
                      ks.afatipid = csakervenyes ? afakulcs_afatipidje_csakervenyes(ent, (decimal)ks.s55) : afakulcs_afatipidje(ent, (decimal)ks.s55);
                      ks.s65 = rvp.biz.devrovnev != "HUF" & cs ? 0 : focshuf - strproc.mker(focshuf * ategyala, 0);
                      ks.s70 = rvp.biz.devrovnev != "HUF" & cs ? 0 : strproc.mker(focshuf * ategyala, 0);
                      ks.s60 = ks.s65 + ks.s70;
                      if (rvp.biz.devrovnev != "HUF") ks.devnetto = foccur - strproc.mker(foccur * ategyala, 2); else ks.devnetto = 0;
                      if (rvp.biz.devrovnev != "HUF") ks.devafa = strproc.mker(foccur * ategyala, 2); else ks.devafa = 0;
                      ks.devertek = ks.devnetto + ks.devafa;
                      ks.partnerid = (int?)pt;
                      ks.s25 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 0, strproc.FindStringParam(param, "ellenszla", ""), "") : strproc.FindStringParam(param, "ellenszla", "");
                      ks.s45 = (auto != 0) ? GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 1, "", ks.s25) : "";
                      if (invoice.invoiceHead.invoiceDetail.smallBusinessIndicator) ks.afagyujt = "4"; else ks.afagyujt = GetPrevEllenszla(ent, (decimal)ks.s55, (int)ks.partnerid, 2, "3", ks.s25);
                      ks.s35 = rvp.biz.bizonylat_szama;
                      ks.s40 = cs ? null : rvp.biz.bizonylat_szama;
                      ks.s85 = rvp.biz.esedekesseg_kelte;
                      ks.devrovnev = rvp.biz.devrovnev;
                      ks.kerekit = 0;
                      ks.afadat = rvp.biz.teljesites_datuma;
                      ks.arfolyam = rvp.biz.devrovnev == "HUF" | cs ? 0 : Convert.ToDecimal(invoice.invoiceHead.invoiceDetail.exchangeRate.ToString().Replace(".", ","));
                      ks.devarf = "C";
                      if (rvp.biz.devrovnev != "HUF") ks.bankid = strproc.FindIntegerParam(id3.hpparam, "bankid", 0); else ks.bankid = 0;
                      ks.valos = 1;
                      ks.kruserid = prgvar.Aktuseradat.kruserid;
                      ks.sorszam = "";
                      ks.kipontoz = 0;
                      ks.bizonylatid = rvp.biz.bizonylatid;
                      ks.vegleges = 0;
                      ks.kereszt = 1;
                      ent.kontirsavr.Add(ks);
                    }
                  }
                  // The same kapcsf link for referenced originals.
                  if (invoice.invoiceReference != null)
                  {
                    var rv2 = new { kf = new kapcsf() };
                    rv2.kf.partnerid = pt;
                    rv2.kf.s35 = nszla.originalinvoicenumber.SafeSubstring(0, 30);
                    rv2.kf.s35_1 = rvp.biz.bizonylat_szama.SafeSubstring(0, 30);
                    rv2.kf.mgj = "M";
                    var kapcsxxx = ent.kapcsf.FirstOrDefault(w => w.partnerid == rv2.kf.partnerid && w.s35 == rv2.kf.s35 && w.s35_1 == rv2.kf.s35_1 && w.mgj == rv2.kf.mgj);
                    if (kapcsxxx == null) ent.kapcsf.Add(rv2.kf);
                  }
                }
              }
            }
          }
          // The entities added to ent above are stored in one call. This also runs when the
          // invoice type or category was skipped, in which case nothing new was added.
          ent.SaveChanges();
        }
        else
        {
          // When GetInv fails, err is set to the message text returned here, false is returned,
          // and nothing is added to ent.
          err = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6362);
          rv = false;
        }
        return rv;
      }

      catch (Exception e)
      {
        // err carries the exception message followed by the invoice number.
        err = e.Message + " " + bszam + Environment.NewLine;
        // The file name is trid and bszam joined, passed through AllTrim, split on invalid file
        // name characters and rejoined with underscores. Example: T1A/1 splits on '/' and becomes
        // T1A_1.xml in the temp folder.
        string TempFile = Path.GetTempPath() + string.Join("_", (trid + bszam).AllTrim().Split(Path.GetInvalidFileNameChars())) + ".xml";
        // The raw invoice XML is kept in that file so a failed import can be examined.
        File.WriteAllText(TempFile, on.Invoicexml);
        return false;
      }
    }
  }
}
