/*
 * Reads and stores per-user list parameters, and produces the basic akkpb list as a PDF or CSV
 * file. GetListaParam and SetListaParam key each parameter row by list code plus the current
 * user's kruserid, so every user keeps separate settings. Alaplista first sets up the PDF or CSV
 * writer and loads the akkpb rows with a composed SQL query. It then walks the rows inside a
 * cancellable progress dialog, drops rows rejected by the first active column filter, and writes
 * the rest. The output file is finalized only after the dialog returns.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using KifejezesKiertekeloLib;
using kontirdotnet.ProgressDialog;

namespace kontirdotnet
{
	public partial class kontirdataprovider
	{
		/// <summary>
		/// egy lista paraméter értékét adja vissza, listakód és aktuális felhasználó alapján
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetListaParam(int listakod)
		{
			// Default parameter XML, kept when no row matches the list code and user.
			string retval = "<params/>";
			using (kontirdataEntities context = new kontirdataEntities(prgvar.EFConnectionString)) {

				var x = from c in context.listaparam
						where c.listakod == listakod && c.kruserid == prgvar.Aktuseradat.kruserid
						select c.param;
				// FirstOrDefault yields null both when no row exists and when the stored param is
				// null; either way the caller gets "<params/>", so the result is never null.
				retval = x.FirstOrDefault() ?? "<params/>";
			}
			return retval;

		}

		/// <summary>
		/// a lista paraméter meglététől függően insert vagy update-et hajt végre
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetListaParam(int _listakod, string _param = "<params/>")
		{
			using (kontirdataEntities ctx = new kontirdataEntities(prgvar.EFConnectionString)) {
				IQueryable<listaparam> x = from c in ctx.listaparam
										   where c.listakod == _listakod && c.kruserid == prgvar.Aktuseradat.kruserid
										   select c;
				// If matching rows exist, every one of them, duplicates included, gets the new
				// value; otherwise a single new row is inserted for the current user.
				if (x.Count() > 0) {
					foreach (listaparam item in x) {
						item.param = _param;
					}
				}
				else {
					ctx.listaparam.Add(new listaparam() {
						param = _param,
						listakod = _listakod,
						kruserid = prgvar.Aktuseradat.kruserid
					});
				}
				// One SaveChanges call persists whichever branch ran, the update or the insert.
				ctx.SaveChanges();
			}
		}
		/// <summary>
		/// akkpb tételekből alap listát készít, az output szerint pdf (0) vagy csv (1) formában
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Alaplista(ref Listaparams parx)
		{
			try {
				Listaparams par = parx;
				bool bbreak = false;
				kontirdataEntities ctx = new kontirdataEntities(ConnString);
				int rekordcunt = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
				bool retval = true;

				// Period text, passed on to the PDF header fill below.
				string idoszak = GetIdoszakParam((int)parx.idoszak_azonosito);

				TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
				// PDF setup runs only for output 0; output 1 uses the CSV writer instead.
				if (par.output == 0) {
					pdflistafejlecekkitolt(ctx, ref PDFReport, par, idoszak);
					par.pdffilename = PDFReport.fname;
					int fsize = 0;
					// Page type 0 uses font size 8 and other types use 9; the page-break
					// thresholds further down (23 versus 31 rows) follow the same switch.
					if (par.pdfoldaltip == 0)	
						fsize = 8;
					else 
						fsize = 9;
					PDFReport.r[1].fontsize = fsize;
					PDFReport.r[1].fontstyle = 0;
					PDFReport.r[1].balmargo = 0;
					PDFReport.r[1].tablaszelesseg = 100;
				}

				csvcreate csv = new csvcreate();
				csv.Listakod = par.listakod;
				if (par.output == 1) {
					par.pdffilename = csv.filename;
					// Header cells take positions 1 to 6 through the post-increment, the same
					// positions each data row writes to later.
					short s = 1;
					csv.Cellamodi(s++, "szallitoszam", csvCellState.texString);
					csv.Cellamodi(s++, "szallitonev", csvCellState.texString);
					csv.Cellamodi(s++, "rendelesszam", csvCellState.texString);
					csv.Cellamodi(s++, "Pénznem", csvCellState.texString);
					csv.Cellamodi(s++, "fizetesimod_str", csvCellState.texString);
					csv.Cellamodi(s++, "formula", csvCellState.texString);
					// Write(true) emits the header row; data rows are emitted with Write(false).
					csv.Write(true);
				}

				string sqlosszeallit = AkkpbListasqlosszeallit(par);
				bool b1 = true;

				// tipus and idoszak_azonosito are passed positionally as parameters to the
				// composed SQL.
				var l = ctx.Database.SqlQuery<akkpb>(sqlosszeallit, par.tipus, par.idoszak_azonosito);
				// Copying into the collection runs the query here, before the progress dialog
				// opens.
				ObservableCollection<akkpb> observable = new ObservableCollection<akkpb>(l);

				int jx = observable.Count();

				ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Listaelőállítás",
				(bw, wa) =>
								{

									akkpb itemakkpb = new akkpb();
									int j = 0;

									int cstate = 0;
									DateTime i15= DateTimeKerek(DateTime.Now);
									INITriggerParams trgparam = GetINITrggerParamsVar();
									// Cancellation is checked before each row; remaining rows are
									// skipped, but the partial output is still finalized after the
									// dialog returns.
									foreach (akkpb i in observable) {
										if (bw.CancellationPending) {
											wa.Cancel = true;
											return;
										}
										itemakkpb = i;
										bool oktagok = true;

										// oktagok stays true, meaning every row passes, only when
										// no column has an active filter.
										for (int k = 0; k < par.oszlopok.OszlopparamColl.Count; k++) {
											if (par.oszlopok.OszlopparamColl[k].filtering.isOn == 1) {
												oktagok = false;
												break;
											}
										}

										bool bIsUsedPar = oktagok;
										if (!oktagok) {
											int filcat = -1;
											
											// Only the first column with an active filter is
											// applied; filters on later columns are ignored.
											for (int _i = 0; _i < par.oszlopok.OszlopparamColl.Count; _i++) {
												var x = par.oszlopok.OszlopparamColl[_i];

												if (x.filtering.isOn == 1) {
													filcat = _i;
													break;
												}
											}

											// Column index 10 is compared as the datumkpb date;
											// any other index compares VALUES[filcat] numerically.
											if (filcat == 10) {
												//dátum kategória
												DateTime valaskkpb1 = Convert.ToDateTime(i.datumkpb);

												if (!string.IsNullOrWhiteSpace(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value2)) {

													switch (par.oszlopok.OszlopparamColl[filcat].filtering.filter_part) {
														case (int)OszlopFilterPart.between:
															// Both bounds are exclusive: a row dated exactly on
															// filter_value or filter_value2 is not kept.
															if (0 > DateTime.Compare(DateTime.Parse(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value), valaskkpb1) && 0 > DateTime.Compare(valaskkpb1, DateTime.Parse(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value2)))
																oktagok = true;
															break;
														case (int)OszlopFilterPart.notbetween:
															// notbetween keeps only rows strictly before the
															// first date or strictly after the second.
															if (0 < DateTime.Compare(DateTime.Parse(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value), valaskkpb1) || 0 < DateTime.Compare(valaskkpb1, DateTime.Parse(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value2)))
																oktagok = true;
															break;
														default:
															break;
													}

												} else {

													switch (par.oszlopok.OszlopparamColl[filcat].filtering.filter_part) {
														case (int)OszlopFilterPart.less:

															// A positive Compare(filter, row) means the row is
															// earlier than the filter date, so "less" keeps
															// earlier rows.
															if (0 < DateTime.Compare(DateTime.Parse(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value), valaskkpb1))
																oktagok = true;
															break;

														case (int)OszlopFilterPart.greater:

															if (0 > DateTime.Compare(DateTime.Parse(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value), valaskkpb1))
																oktagok = true;
															break;
														case (int)OszlopFilterPart.eq:
															if (0 == DateTime.Compare(DateTime.Parse(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value), valaskkpb1))
																oktagok = true;
															break;
														case (int)OszlopFilterPart.ne:

															if (0 != DateTime.Compare(DateTime.Parse(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value), valaskkpb1))
																oktagok = true;
															break;
														// For the date column, isnull and notnull accept
														// every row; the numeric branch below rejects every
														// row for them.
														case (int)OszlopFilterPart.isnull:
														case (int)OszlopFilterPart.notnull:
															oktagok = true;
															break;
														default:
															oktagok = false;
															break;
													}
												}
												
											} else {
												//szám típusú kategória
												double valaski = Convert.ToDouble(i.VALUES[filcat]);
												double value = Convert.ToDouble(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value);
												switch (par.oszlopok.OszlopparamColl[filcat].filtering.filter_part) {
													case (int)OszlopFilterPart.less:
														if (valaski < value)
															oktagok = true;
														break;

													case (int)OszlopFilterPart.greater:
														if (valaski > value)
															oktagok = true;
														break;
													case (int)OszlopFilterPart.eq:
														if (valaski == value)
															oktagok = true;
														break;
													case (int)OszlopFilterPart.ne:
														if (valaski != value)
															oktagok = true;
														break;
													case (int)OszlopFilterPart.isnull:
														// isnull and notnull never set oktagok in the
														// numeric branch, so such a filter drops every row.
														break;
													case (int)OszlopFilterPart.notnull:
														break;
													case (int)OszlopFilterPart.between:
														// Exclusive range: with filter_value 10 and
														// filter_value2 20, 15 passes while 10 and 20 do
														// not.
														if (value < valaski  && valaski < Convert.ToDouble(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value2))
															oktagok = true;
														break;
													case (int)OszlopFilterPart.notbetween:
														if (value > valaski || valaski > Convert.ToDouble(par.oszlopok.OszlopparamColl[filcat].filtering.filter_value2)) {
															oktagok = true;
														}
														break;
													default:
														break;
												}
											}

										}

										if (oktagok) {
											Func<Object, AkkpbFormulaVarValue> delegat = FormulaCallBack;
											Func<Object, AkkpbFormulaVarValue> Call = FormulaCallBack;
											FormulaEvalData fEvD = new FormulaEvalData() { rendkod = i.rendelesfej, cn = ctx };

											// The formula string is evaluated on a separate
											// highest-priority thread; the worker polls every 20
											// ms and pumps Windows Forms messages until that
											// thread ends.
											ThreadStart th = delegate () {
												string s = strproc.GetFormulaVariableString(i, trgparam, Call, fEvD);
											};
											Thread t = new Thread(th);
											t.Priority = ThreadPriority.Highest;
											t.Start();
											while (t.IsAlive) {
												Thread.Sleep(20);
												System.Windows.Forms.Application.DoEvents();
											}
										} else
											continue;

										// An exception while writing a row sets bbreak and the
										// loop moves on to the next row, so the method later
										// returns false.
										try {
											if (par.output == 1) {
												csv.Cellamodi(1, i.szallitoszam, csvCellState.texString);
												csv.Cellamodi(2, i.szallitonev, csvCellState.texString);
												csv.Cellamodi(3, i.rendelesszam, csvCellState.texString);
												csv.Cellamodi(4, i.pennemprefix, csvCellState.texString);
												csv.Cellamodi(5, i.fizetesimodpref, csvCellState.texString);
												// From table version 206 the formula column is
												// rebuilt from variables through FormulaCallBack;
												// older versions print the stored formula text.
												if (prgvar.lasttableversion >= 206) {
													csv.Cellamodi(6, strproc.GetFormulaVariableString(i, null, FormulaCallBack, null), csvCellState.texString);
												} else {
													csv.Cellamodi(6, i.formula, csvCellState.texString);
												}

												csv.Write(false);
											} else {
												PDFReport.Sortoltoltdata(ref PDFReport.data);
												PdfDataGridRow pdfsor1 = new PdfDataGridRow();
												PdfDataValue pdfsor1cell1;
												PdfDataValue pdfsor1cell2;
												PdfDataValue pdfsor1cell3;
												PdfDataValue pdfsor1cell4;
												PdfDataValue pdfsor1cell5;
												PdfDataValue pdfsor1cell6;

												pdfsor1cell1 = new PdfDataValue(2, ParseData(i.szallitoszam));
												pdfsor1cell2 = new PdfDataValue(0, ParseData(i.szallitonev));
												pdfsor1cell3 = new PdfDataValue(2, ParseData(i.rendelesszam));
												pdfsor1cell4 = new PdfDataValue(2, ParseData(i.pennemprefix));
												pdfsor1cell5 = new PdfDataValue(1, ParseData(i.fizetesimodpref));
												if (prgvar.lasttableversion >= 206) {
													pdfsor1cell6 = new PdfDataValue(1, ParseData(strproc.GetFormulaVariableString(i, null, FormulaCallBack, null)));
												} else {
													pdfsor1cell6 = new PdfDataValue(1, ParseData(i.formula));
												}

												// The six cells are added in the same order as the
												// CSV columns.
												pdfsor1.Add(pdfsor1cell1);
												pdfsor1.Add(pdfsor1cell2);
												pdfsor1.Add(pdfsor1cell3);
												pdfsor1.Add(pdfsor1cell4);
												pdfsor1.Add(pdfsor1cell5);
												pdfsor1.Add(pdfsor1cell6);

												PDFReport.Plusszoltoltdata(ref PDFReport.data, pdfsor1);
												if (par.pdfoldaltip == 0) { //alsó puffer feltöltése
													// j counts rows on the current page: the first break
													// comes at 23 rows, after which cstate 1 lowers the
													// threshold to 22. j is reset only when
													// Pdfoldalvalaszt returns the same count.
													if (++j == 23 - cstate) {
														cstate = 1;
														// i15 moves forward one day at each page break and
														// is passed to Pdfoldalvalaszt.
														i15 = i15.AddDays(1);
														int oldalszam = PDFReport.Pdfoldalvalaszt(j, i15);
														System.Windows.Forms.Application.DoEvents();
														if (oldalszam == j) {
															j = 0;
														}
													}
												} else {
													// Other page types break at 31 rows on the first
													// page and at 30 rows after that.
													if (++j == 31 - cstate) {
														cstate = 1;
														i15 = i15.AddDays(1);
														int oldalszam = PDFReport.Pdfoldalvalaszt(j, i15);
														System.Windows.Forms.Application.DoEvents();
														if (oldalszam == j) {
															j = 0;
														}
													}
												}
											}
										} catch { bbreak = true; }

									}

								}, new ProgressDialogSettings(true, true, false));
				// Finalization runs after the dialog closes, whether the loop finished or was
				// cancelled.
				if (par.output == 0) {
					PDFReport.Vonalrajzol(0f, 100f);
					PDFReport.Veglegesit();
					PDFReport.kellsave = true;
					byte[] pdfdata = new byte[1];
					PDFReport.pdfSave(ref pdfdata);

					// The file name is read again after pdfSave.
					par.pdffilename = PDFReport.fname;
				}
				if (par.output == 1) {
					csv.Save();
				}

				// retval is never set to false, so false comes only from a failed row write;
				// cancelling does not change the result.
				return retval && !bbreak;
			} catch {
				// Any exception outside the per-row handler makes the whole listing report
				// failure.
				return false;
			}
		}

	}
}
