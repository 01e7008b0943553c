/*
 * Nested classes hold state that background-worker passes of a document load share, linked by
 * reference: nn reaches the loaded document list through csr, and the provider, its entity context
 * and the error fields through csr.csq. The nn passes run partner by partner or document by
 * document. cst gathers possible matches for partners without an id, csu saves those partners and
 * writes each new id into matching document headers and lines, and csw saves each document with
 * its lines, VAT links and breakdowns. csu has to run before csw for documents to be saved with
 * the new partner ids. A failed save does not stop a pass; it adds a message and clears ret.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Data.Entity;

namespace kontirdotnet {
	public partial class kontirdataprovider {
		private sealed class nd {
			public atvezetes itemq1;
			public kontirdataprovider.nc csn;

		}
		/// <summary>
		/// Holds one account-plan entry; cso accepts a fokonyvitorzsertek whose fksz equals that
		/// entry's f01.
		/// </summary>
		private sealed class ne {
			public szamlatukor itemq2;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool cso(fokonyvitorzsertek dsp) {
				return dsp.fksz == itemq2.f01;
			}
		}
		private sealed class nf {
			public kontirsav adat;

		}
		private sealed class ng {
			public afatip item;

		}
		private sealed class nh {
			public short konyvtip;
			public short fiok;
			public int iid;
			public string fsz;

		}
		private sealed class ni {
			public kontirsavr item;

		}
		private sealed class nj {
			public int item;

		}
		/// <summary>
		/// Shared by the nn passes through csr.csq: the provider whose save methods they call, the
		/// entity context passed to every call, and the error state.
		/// </summary>
		private sealed class nk {
			public kontirdataprovider csp;
			public kontirdataEntities _wkdc;
			/// <summary>
			/// Holds one line per partner that csu fails to save.
			/// </summary>
			public string errx;
			/// <summary>
			/// Any failing save in the nn passes sets this to false, and nothing here sets it back
			/// to true.
			/// </summary>
			public bool ret;

		}
		private sealed class nl {
			public bizonylatoklistaja_betolteshez blista;
			public kontirdataprovider.nk csq;

		}
		private sealed class nm {
			public kontirsav_betolt kitem;

		}
		private sealed class nn {
			public List<xmlpartnerek> ujpartnerek;
			/// <summary>
			/// cst sets this when at least one partner has partnerid 0 and never clears it.
			/// </summary>
			public bool vanujpartner;
			public List<partner> pcst;
			/// <summary>
			/// Item count used to turn the counter into a percent in cst and csu. With integer
			/// division, a = 3 of jx = 8 gives 300 / 8 = 37.
			/// </summary>
			public int jx;
			/// <summary>
			/// Set by any pass when the progress call returns true, right before that pass leaves
			/// its loop.
			/// </summary>
			public bool bbreak;
			/// <summary>
			/// Holds the failures from csw, kept apart from csr.csq.errx, which csu writes to.
			/// </summary>
			public string perr;
			/// <summary>
			/// Progress total for csw, which counts documents rather than partners.
			/// </summary>
			public int jx2;
			public kontirdataprovider.nl csr;

			/// <summary>
			/// For each partner with partnerid 0, fills its hasonlo list in two steps. First come
			/// the partners found from its tax number, each marked with the reason "Adoszám". Then
			/// come those from the similarity search against pcst, which keep whatever reason they
			/// already carry. Partners with a nonzero id are only counted.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void cst(BackgroundWorker bw, DoWorkEventArgs we) {
				int a = 0;
				foreach (xmlpartnerek partdata in ujpartnerek) {
					if (partdata.partnerid == 0) {
						vanujpartner = true;
						List<partner> nlst = csr.csq.csp.PartnerekKeresAdoszam(csr.csq._wkdc, partdata.adoszam);
						foreach (partner x in nlst) {
							x.csjelzoindok = "Adoszám";
							partdata.hasonlo.Add(x);
						}
						List<partner> nlst2 = csr.csq.csp.PartnerekKeresHasonlo(csr.csq._wkdc, partdata, pcst);
						foreach (partner x in nlst2) {
							partdata.hasonlo.Add(x);
						}
					}
					a++;
					// Progress is reported after every partner, including skipped ones. A true
					// result ends the pass with bbreak set.
					if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "Partnerek feldolgozása {0}/{1}", a, jx)) {
						bbreak = true;
						break;
					}
				}
			}
			/// <summary>
			/// Saves each partner that has partnerid 0 and passes its new id to the loaded
			/// documents.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void csu(BackgroundWorker bw, DoWorkEventArgs we) {
				int a = 0;
				foreach (xmlpartnerek partdata in ujpartnerek) {
					if (partdata.partnerid == 0) {
						//mentés
						PartnerModiAdat pa = new PartnerModiAdat();
						pa.p = new partner();
						// Blank or whitespace text is stored as null. nev1 and utca are copied as
						// they are.
						pa.p.adoszam = string.IsNullOrWhiteSpace(partdata.adoszam) ? null : partdata.adoszam;
						pa.p.ajto = string.IsNullOrWhiteSpace(partdata.ajto) ? null : partdata.ajto;
						pa.p.bankszam = string.IsNullOrWhiteSpace(partdata.bankszam) ? null : partdata.bankszam;
						pa.p.email = string.IsNullOrWhiteSpace(partdata.email) ? null : partdata.email;
						pa.p.emelet = string.IsNullOrWhiteSpace(partdata.emelet) ? null : partdata.emelet;
						pa.p.epulet = string.IsNullOrWhiteSpace(partdata.epulet) ? null : partdata.epulet;
						pa.p.euadoszam = string.IsNullOrWhiteSpace(partdata.euadoszam) ? null : partdata.euadoszam;
						pa.p.fax = string.IsNullOrWhiteSpace(partdata.fax) ? null : partdata.fax;
						pa.p.hazszam = string.IsNullOrWhiteSpace(partdata.hazszam) ? null : partdata.hazszam;
						pa.p.idegenid = string.IsNullOrWhiteSpace(partdata.idegenid) ? null : partdata.idegenid;
						pa.p.irsz = string.IsNullOrWhiteSpace(partdata.irsz) ? null : partdata.irsz;
						pa.p.kozterjell = string.IsNullOrWhiteSpace(partdata.kozterjell) ? null : partdata.kozterjell;
						pa.p.kruserid = prgvar.Aktuseradat.kruserid;
						pa.p.lepcsohaz = string.IsNullOrWhiteSpace(partdata.lepcsohaz) ? null : partdata.lepcsohaz;
						pa.p.megjegyzes = string.IsNullOrWhiteSpace(partdata.megjegyzes) ? null : partdata.megjegyzes;
						pa.p.nev1 = partdata.nev1;
						pa.p.nev2 = string.IsNullOrWhiteSpace(partdata.nev2) ? null : partdata.nev2;
						pa.p.orszag = string.IsNullOrWhiteSpace(partdata.orszag) ? null : partdata.orszag;
						pa.p.telefon = string.IsNullOrWhiteSpace(partdata.telefon) ? null : partdata.telefon;
						pa.p.telepules = string.IsNullOrWhiteSpace(partdata.telepules) ? null : partdata.telepules;
						pa.p.ugyintezo = string.IsNullOrWhiteSpace(partdata.ugyintezo) ? null : partdata.ugyintezo;
						pa.p.pidregi = 0;
						pa.p.utca = partdata.utca;
						pa.p.pidregi = 0;
						// A new partner starts with engtermek, engforg, engpartcsoport and
						// megjelenik at 1, and with the remaining flags and counters at 0.
						pa.p.engtermek = 1;
						pa.p.engforg = 1;
						pa.p.engpartcsoport = 1;
						pa.p.megjelenik = 1;
						pa.p.fizmodtip = 0;
						pa.p.csodjelzo = 0;
						pa.p.artipid = 0;
						pa.p.atutalasnap = 0;
						pa.p.hasznalt = 0;
						pa.p.engi = 0;
						pa.p.modidate = DateTime.Now;
						// The last argument is 0. A positive return is used as the new partner's
						// id, and zero or below counts as a failure.
						int ujpartnerid = csr.csq.csp.PartnerMuv(csr.csq._wkdc, pa, 0);
						if (ujpartnerid > 0) {
							//bizonylatok
							foreach (bizonylat_betolt jb in csr.blista.bizonylatok) {
								// A header matches only on exact equality of nev1, nev2 and
								// adoszam. These are compared against the raw values of partdata,
								// not the copies with blanks turned to null.
								if (jb.partner_bizfejben.nev1 == partdata.nev1 && jb.partner_bizfejben.nev2 == partdata.nev2 && jb.partner_bizfejben.adoszam == partdata.adoszam) {
									jb.partner_bizfejben.partnerid = ujpartnerid;
									jb.partnerid = ujpartnerid;
								}
								foreach (kontirsav_betolt jk in jb.kontirsavok) {
									// Each line first takes its document's partnerid, so a line
									// follows its header. A line whose own partner matches then
									// gets the new id instead.
									jk.partnerid = jb.partnerid;
									if (jk.partner_kontirsavban.nev1 == partdata.nev1 && jk.partner_kontirsavban.nev2 == partdata.nev2 && jk.partner_kontirsavban.adoszam == partdata.adoszam) {
										jk.partner_kontirsavban.partnerid = ujpartnerid;
										jk.partnerid = ujpartnerid;
									}
								}
							}
						} else {
							csr.csq.errx += "Nem sikerült a partner rögzítése: " + partdata.nev1 + Environment.NewLine;
							csr.csq.ret = false;
						}
					}
					a++;
					if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "Partnerek feldolgozása {0}/{1}", a, jx)) {
						bbreak = true;
						break;
					}
				}
			}
			/// <summary>
			/// Saves every loaded document, then its lines, then each line's breakdowns. A failed
			/// document save skips its lines, and a failed line save skips its VAT link and
			/// breakdowns.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void csw(BackgroundWorker bw, DoWorkEventArgs we) {
				int a = 0;
				foreach (bizonylat_betolt jb in csr.blista.bizonylatok) {
					if (!csr.csq.csp.BizonylatUjModi(csr.csq._wkdc, jb, 0)) {
						perr += "Nem sikerült a bizinylat rögzítése: " + jb.bizonylat_szama + Environment.NewLine;
						csr.csq.ret = false;
					} else {

						foreach (kontirsav_betolt jk in jb.kontirsavok) {
							// Lines take jb.bizonylatid as it stands after the document save call.
							jk.bizonylatid = jb.bizonylatid;
							//kontírsorok
							string kulcs = jk.s40;
							if (!csr.csq.csp.KontirsavrUjmodi(csr.csq._wkdc, jk, 0)) {
								perr += "Nem sikerült bizonylat " + jb.bizonylat_szama + " kontírsorának rögzítése" + Environment.NewLine;
								csr.csq.ret = false;
							} else {
								//áfa
								if (jk.hivjell == "AFAK") {
									foreach (bizonylat_betolt lb in csr.blista.bizonylatok) {
										// Only other documents are searched, and only when this
										// document has a nonzero id.
										if (jb.bizonylatid != 0 && jb.bizonylatid != lb.bizonylatid) {
											foreach (kontirsav_betolt lk in lb.kontirsavok) {
												// Each match with a nonzero kulcs sets programkod to
												// 501 and sorazonosito to that line's kulcs, then
												// saves this line again with flag 1. If several
												// lines match, the last one's kulcs remains. The
												// results of these saves are not checked.
												if (lk.pbiz == kulcs && lk.kulcs != 0) {
													jk.programkod = 501;
													jk.sorazonosito = lk.kulcs;
													csr.csq.csp.KontirsavrUjmodi(csr.csq._wkdc, jk, 1);
												}
											}
										}
									}
								}

								//felbontások
								foreach (felbontasdisplay fx in jk.felbontasok) {
									//van felbontástípus-e
									if (!string.IsNullOrWhiteSpace(fx.mname)) {
										// Breakdown names are passed with type codes 0 for mname,
										// 1 for khname and 2 for kvname, and only names that are
										// not blank are checked.
										csr.csq.csp.FelbonttipLetezikXml(csr.csq._wkdc, 0, fx);
									}
									if (!string.IsNullOrWhiteSpace(fx.khname)) {
										csr.csq.csp.FelbonttipLetezikXml(csr.csq._wkdc, 1, fx);
									}
									if (!string.IsNullOrWhiteSpace(fx.kvname)) {
										csr.csq.csp.FelbonttipLetezikXml(csr.csq._wkdc, 2, fx);
									}

									// Ties the breakdown to its line through the line's kulcs and
									// zeroes its percent before saving.
									fx.kulcs = jk.kulcs;
									fx.f_szazalek = 0;
									if (!csr.csq.csp.felbontasUjModi(csr.csq._wkdc, fx, 0, false, 0)) {
										perr += "Nem sikerült bizonylat " + jb.bizonylat_szama + " felbontásának rögzítése" + Environment.NewLine;
										csr.csq.ret = false;
									}
								}
							}
						}
					}
					a++;
					if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx2), "Partnerek feldolgozása {0}/{1}", a, jx2)) {
						bbreak = true;
						break;
					}
				}
			}
		}
		private sealed class no {
			public ObservableCollection<xmlpartnerek> observable;
			public Listaparams par;
			public TPDFReport PDFReport;
			public bool b1;
			public bool b2;
			public int jx;
			public bool bbreak;

			/// <summary>
			/// Writes one report row per partner and, under it, one row per entry of its hasonlo
			/// list, drawing only when par.output is 0.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void csx(BackgroundWorker bw, DoWorkEventArgs we) {
				int a = 0;
				foreach (xmlpartnerek jpart in observable) {
					if (par.output == 0) {
						// Joins the name parts and trims the result. nev1 "Kis" with a blank nev2
						// gives "Kis " and then "Kis".
						PDFReport.r[1].adat[0] = (jpart.nev1 + " " + (string.IsNullOrWhiteSpace(jpart.nev2) ? string.Empty : jpart.nev2)).Trim();
						PDFReport.r[1].adat[1] = jpart.adoszam;
						PDFReport.TablazatSorRajzol(1, b1);
						// b1 reaches TablazatSorRajzol as true at most once in the loop, for the
						// first partner row. b2 is set again for every partner, so the first
						// hasonlo row of each partner gets true.
						b1 = false;
						b2 = true;
						if (jpart.hasonlo.Count() > 0) PDFReport.Soremeles(1);
						foreach (partner jp in jpart.hasonlo) {
							PDFReport.r[2].adat[0] = jp.csjelzoindok;
							PDFReport.r[2].adat[1] = jp.partnerid.ToString();
							PDFReport.r[2].adat[2] = (jp.nev1 + " " + (string.IsNullOrWhiteSpace(jp.nev2) ? string.Empty : jp.nev2)).Trim();
							PDFReport.r[2].adat[3] = jp.adoszam;

							PDFReport.TablazatSorRajzol(2, b2);
							b2 = false;
						}
						// Partners with matches are closed with a line and a two-line gap.
						// Partners without matches get neither.
						if (jpart.hasonlo.Count() > 0) {
							PDFReport.Vonalrajzol(30, 100);
							PDFReport.Soremeles(2);
						}
					}
					// Progress counts every partner, even when par.output is not 0 and nothing is
					// drawn.
					a++;
					if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "Partnerek feldolgozása {0}/{1}", a, jx)) {
						bbreak = true;
						break;
					}
				}
			}
		}
		private sealed class np {
			public vtszkonyvelesBizonylat item;

		}
		private sealed class nq {
			public partner part;
			public idoszakwidthparams idoszak;
			public List<string> gyujtokodok;
			public kontirdataprovider.np csy;

			/// <summary>
			/// csz and cta both accept a line whose afagyujt appears in gyujtokodok.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool csz(kontirsav x) => gyujtokodok.IndexOf(x.afagyujt) > -1;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool cta(kontirsav x) => gyujtokodok.IndexOf(x.afagyujt) > -1;
			/// <summary>
			/// Like csz, but the line must also have s20 equal to "1".
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool ctb(kontirsav x) => gyujtokodok.IndexOf(x.afagyujt) > -1 && x.s20 == "1";
		}
		private sealed class nr {
			public bizonylat biz;
			public kontirdataprovider.nq ctc;

		}
		private sealed class ns {
			public int kulcs;
			public int kulcstype;

		}
		private sealed class nt {
			public int kulcs;
			public int kulcstype;

		}
		private sealed class nu {
			public felbontasdisplay adat;

		}
		private sealed class nv {
			public int kulcs;
			public short tip;
			public int f_id;
			public int kulcstype;

		}
		private sealed class nw {
			public kontirsavdisplay item;

		}
		private sealed class nx {
			public short iid;

		}
		private sealed class ny {
			public SzamZarAdat zadat;

		}
		private sealed class nz {
			public bizonylat fa;

		}
		private sealed class oa {
			public idoszakwidthparams iadat;

		}
		private sealed class ob {
			public int bizid;

		}
		private sealed class oc {
			public short iid;

		}
		private sealed class od {
			public idoszakwidthparams iadat;

		}
		private sealed class oe {
			public int bizid;

		}
		private sealed class of {
			public idoszakwidthparams eiadat;
			public SzamNyitAdat nyadat;

		}
		private sealed class og {
			public bizonylat fa;

		}
		private sealed class oh {
			public string szamla;
			public Func<helyettesitofokonyviszam, bool> ctd;
			public Func<helyettesitofokonyviszam, bool> cte;

			/// <summary>
			/// ctf and ctg both accept an entry whose eredeti equals szamla.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool ctf(helyettesitofokonyviszam x) => x.eredeti == szamla;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool ctg(helyettesitofokonyviszam x) => x.eredeti == szamla;
		}
		private sealed class oi {
			public short iid;

			/// <summary>
			/// Picks the period whose idoszak_azonosito equals iid.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool cth(idoszakwidthparams d) {
				return d.idoszak_azonosito == iid;
			}
		}
		private sealed class oj {
			public kontirsav sa;

		}
		private sealed class ok {
			public kontirdataEntities _wkdc;
			public kontirdataprovider cti;

		}
		private sealed partial class ol {
			public ObservableCollection<kontirsavdisplay> observable;
			public idoszakwidthparams aktidoszak;
			public TPDFReport PDFReport;
			public bool b1;
			public bool b2;
			public Listaparams par;
			public bool b;
			public List<kontirsavr> kontirsavrsave;
			public int kruserid;
			public int jx;
			public bool bbreak;
			/// <summary>
			/// Links to ok, which holds the entity context and the provider.
			/// </summary>
			public kontirdataprovider.ok ctj;
		}
	}
}
