/*
 * Builds the account card list as a PDF or a CSV file. The public Kartonlista fills the report or
 * CSV header, collects the ledger accounts to list, and runs the per-account work in a progress
 * dialog through KartonlistaMunka. KartonlistaMunka carries the parameters, the data context, the
 * PDF report and the CSV writer to the worker, where Futtat passes them to an eight-argument
 * Kartonlista overload. After the dialog returns, output 0 finalizes and saves the PDF and output
 * 1 saves the CSV. The return value tells the caller whether the run was cancelled.
 */
using kontirdotnet.ProgressDialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace kontirdotnet
{
	public partial class kontirdataprovider
	{
		/// <summary>
		/// Holds the state of one run, shared between the setup in Kartonlista and the worker, so
		/// that Futtat can be handed over as a plain Action delegate while the caller keeps the
		/// objects it finalizes afterwards.
		/// </summary>
		private sealed class KartonlistaMunka
		{
			public kontirdataprovider provider;
			public Listaparams par;
			/// <summary>
			/// Copied from we.Cancel after the worker finishes; Kartonlista returns false when it
			/// is true.
			/// </summary>
			public bool bbreak;
			public kontirdataEntities _wkdc;
			public TPDFReport PDFReport;
			public csvcreate csv;
			public bool b2;
			public bool elso;
			public int jx;
			/// <summary>
			/// Accounts to process, one entry per ledger account, filled before the dialog starts.
			/// </summary>
			public ObservableCollection<fokonyvitorzsdisplay> observable;
			// a Kartonlista háttérmunkája: főkönyvi számonként a karton (a kontirdataprovider.Kartonlista munkája)
			internal void Futtat(BackgroundWorker bw, DoWorkEventArgs we)
			{
				// Runs on the progress dialog's worker and passes it the same PDF report and CSV
				// objects that Kartonlista finalizes and saves after the dialog closes.
				provider.Kartonlista(Application.Current.MainWindow, bw, we, par, observable, _wkdc, PDFReport, csv);
				// Read after the overload returns, so a cancellation set inside it reaches the
				// caller.
				bbreak = we.Cancel;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Kartonlista(ref Listaparams parx)
		{
			try
			{
				KartonlistaMunka munka = new KartonlistaMunka();
				munka.provider = this;
				munka.par = parx;
				munka.bbreak = false;
				// A new context built from ConnString for this run; both the account queries below
				// and the worker use it.
				munka._wkdc = new kontirdataEntities(this.ConnString);
				int aktuserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
				bool sikeres = true;
				string idoszakParam = this.GetIdoszakParam((int)parx.idoszak_azonosito);
				munka.PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
				if (munka.par.output == 0)
				{
					pdflistafejlecekkitolt(munka._wkdc, ref munka.PDFReport, munka.par, idoszakParam);
					munka.par.pdffilename = munka.PDFReport.fname;
					int betumeret = 0;
					// pdfoldaltip 0 gives font size 8 and any other value gives 9; the title row
					// uses one point more.
					if (munka.par.pdfoldaltip == 0)
					{
						betumeret = 8;
					}
					else
					{
						betumeret = 9;
					}
					munka.PDFReport.r[1].fontsize = betumeret + 1;
					munka.PDFReport.r[1].fontstyle = 2;
					munka.PDFReport.r[1].balmargo = 0.0;
					munka.PDFReport.r[1].tablaszelesseg = 100.0;
					munka.PDFReport.r[1].oszlopokszama = 2;
					munka.PDFReport.r[1].fejlecadat[0] = "Könyvelési tétel lista" + ((munka.par.tipus == 0) ? string.Empty : " - Gyors kontírozás");
					// For tipus 0 the title gets 10% and Partner gets 90%; otherwise the title
					// takes the full 100% and Partner has zero width.
					munka.PDFReport.r[1].szelesseg[0] = ((munka.par.tipus == 0) ? 10 : 100);
					munka.PDFReport.r[1].fejlecadat[1] = "Partner";
					munka.PDFReport.r[1].szelesseg[1] = ((munka.par.tipus == 0) ? 90 : 0);
					munka.PDFReport.r[2].fontsize = betumeret;
					munka.PDFReport.r[2].fontstyle = 0;
					munka.PDFReport.r[2].fejfontstyle = 2;
					munka.PDFReport.r[2].balmargo = 0.0;
					munka.PDFReport.r[2].tablaszelesseg = 100.0;
					munka.PDFReport.r[2].oszlopokszama = 12;
					munka.PDFReport.r[2].fejlecadat[0] = "Kontírozás";
					// The widths of row 2 always add up to 100, matching tablaszelesseg, because a
					// hidden column's width is added to a neighbour. Example: with bizkodis false,
					// column 0 gets 0 and column 2 gets 7+7 = 14.
					munka.PDFReport.r[2].szelesseg[0] = ((!munka.par.bizkodis) ? 0 : 7);
					munka.PDFReport.r[2].fejlecadat[1] = "Dátum";
					munka.PDFReport.r[2].szelesseg[1] = 8.0;
					munka.PDFReport.r[2].fejlecadat[2] = "Típus";
					munka.PDFReport.r[2].szelesseg[2] = (double)(7 + (munka.par.bizkodis ? 0 : 7));
					munka.PDFReport.r[2].fejlecadat[3] = "Számla sorszám";
					munka.PDFReport.r[2].szelesseg[3] = ((!munka.par.sorszamis) ? 0 : 7);
					munka.PDFReport.r[2].fejlecadat[4] = "Számlatükör";
					munka.PDFReport.r[2].szelesseg[4] = ((munka.par.tipus != 0) ? 6 : 0);
					munka.PDFReport.r[2].fejlecadat[5] = "Szla.szám";
					munka.PDFReport.r[2].szelesseg[5] = 6.0;
					munka.PDFReport.r[2].fejlecadat[6] = "Partner";
					// Partner absorbs the widths of a hidden sorszam column, of the Számlatükör
					// column (which is hidden for tipus 0) and of a hidden Megjegyzés column. With
					// all three hidden it is 8+7+6+7 = 28.
					munka.PDFReport.r[2].szelesseg[6] = (double)(8 + (munka.par.sorszamis ? 0 : 7) + ((munka.par.tipus == 0) ? 6 : 0) + (munka.par.megjegyzesis ? 0 : 7));
					munka.PDFReport.r[2].fejlecadat[7] = "Megjegyzés";
					munka.PDFReport.r[2].szelesseg[7] = (double)(munka.par.megjegyzesis ? 7 : 0);
					munka.PDFReport.r[2].fejlecadat[8] = "Bruttó forint";
					munka.PDFReport.r[2].szelesseg[8] = 11.0;
					munka.PDFReport.r[2].fejlecadat[9] = "Bruttó dev.";
					munka.PDFReport.r[2].szelesseg[9] = 11.0;
					munka.PDFReport.r[2].fejlecadat[10] = "Fogyasztásiadó-alap";
					munka.PDFReport.r[2].szelesseg[10] = 11.0;
					munka.PDFReport.r[2].fejlecadat[11] = "Általános forgalmi adó";
					munka.PDFReport.r[2].szelesseg[11] = 11.0;
					// Alignment code 2 is set only on the four amount columns.
					munka.PDFReport.r[2].igazitas[8] = 2;
					munka.PDFReport.r[2].igazitas[9] = 2;
					munka.PDFReport.r[2].igazitas[10] = 2;
					munka.PDFReport.r[2].igazitas[11] = 2;
				}
				// Created for every output value, since Futtat passes it to the worker either way.
				munka.csv = new csvcreate();
				munka.csv.Listakod = munka.par.listakod;
				if (munka.par.output == 1)
				{
					munka.par.pdffilename = munka.csv.filename;
					int oszlop = 1;
					// The columns after Bruttó dev. are added only for the flags that are set, so
					// the header length depends on megjegyzesis, bizkodis, sorszamis and sorrend
					// 2.
					munka.csv.Cellamodi(oszlop++, "Könyvelési tétel lista", csvCellState.texString);
					munka.csv.Cellamodi(oszlop++, "Gyors kontírozás - kijelöltek", csvCellState.texString);
					munka.csv.Cellamodi(oszlop++, "Dátum", csvCellState.texString);
					munka.csv.Cellamodi(oszlop++, "Automata típus", csvCellState.texString);
					munka.csv.Cellamodi(oszlop++, "Könyvelési szám", csvCellState.texString);
					munka.csv.Cellamodi(oszlop++, "Típus", csvCellState.texString);
					munka.csv.Cellamodi(oszlop++, "Partner", csvCellState.texString);
					munka.csv.Cellamodi(oszlop++, "Bruttó forint", csvCellState.texString);
					munka.csv.Cellamodi(oszlop++, "Bruttó dev.", csvCellState.texString);
					if (munka.par.megjegyzesis)
					{
						munka.csv.Cellamodi(oszlop++, "Megjegyzés", csvCellState.texString);
					}
					if (munka.par.bizkodis)
					{
						munka.csv.Cellamodi(oszlop++, "Tranzakció kód", csvCellState.texString);
					}
					if (munka.par.sorszamis)
					{
						munka.csv.Cellamodi(oszlop++, "Számla sorszám", csvCellState.texString);
					}
					if (munka.par.sorrend == 2)
					{
						munka.csv.Cellamodi(oszlop++, "Leterhelési összeg", csvCellState.texString);
					}
					// Write(true) emits the header line before the worker adds any data rows.
					munka.csv.Write(true);
				}
				munka.b2 = true;
				munka.elso = true;
				List<fokonyvitorzsdisplay> list = new List<fokonyvitorzsdisplay>();
				if (munka.par.tipus == 0)
				{
					// For tipus 0 the accounts come from szamlatukor: f01 within the range by
					// ordinal string comparison, f00 equal to I, and the chosen period, ordered by
					// f01.
					foreach (fokonyvitorzsdisplay fokonyvitorzsdisplay in from x in munka._wkdc.szamlatukor
					where x.f01.CompareTo(munka.par.fokonyviszamtol) >= 0 && x.f01.CompareTo(munka.par.fokonyviszamig) <= 0 && x.f00 == "I" && (int)x.idoszak_azonosito == (int)munka.par.idoszak_azonosito
					orderby x.f01
					select new fokonyvitorzsdisplay
					{
						egyenleg = x.egyenleg,
						f00 = x.f01,
						f01 = x.f01,
						f02 = x.f02,
						van = false
					})
					{
						list.Add(fokonyvitorzsdisplay);
					}
					// Unless every account is requested, an account is kept only if it appears as
					// s25 or s27 in a kontirsav posting dated up to datumig in the period.
					if (!munka.par.mindenfokonyviszam)
					{
						string sqlQuery = "select s25 from dbo.kontirsav where s05 <= @p0 and idoszak_azonosito = @p1\r\nunion\r\nselect s27 from dbo.kontirsav where s05 <= @p0 and idoszak_azonosito = @p1";
						List<string> fok = (from x in munka._wkdc.Database.SqlQuery<string>(sqlQuery, new object[]
						{
							munka.par.datumig,
							munka.par.idoszak_azonosito
						})
						select x).ToList<string>();
						foreach (fokonyvitorzsdisplay item in list)
						{
							// Find returns null for an absent account, so IsNullOrEmpty sets van
							// to false and RemoveAll then drops it.
							item.van = !string.IsNullOrEmpty(fok.Find((string x) => x == item.f01));
						}
						list.RemoveAll((fokonyvitorzsdisplay f) => !f.van);
					}
				}
				else
				{
					// Any other tipus lists exactly one account, fokonyviszamtol, without looking
					// it up in szamlatukor.
					list.Add(new fokonyvitorzsdisplay
					{
						f01 = munka.par.fokonyviszamtol,
						van = true
					});
				}
				munka.observable = new ObservableCollection<fokonyvitorzsdisplay>(list);
				munka.jx = munka.observable.Count<fokonyvitorzsdisplay>();
				// The worker is munka.Futtat; the PDF and the CSV are finalized only after Execute
				// returns.
				ProgressDialogResult progressDialogResult = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Kérem várjon,a lista készítése folyamatban van", new Action<BackgroundWorker, DoWorkEventArgs>(munka.Futtat), new ProgressDialogSettings(true, true, false));
				if (munka.par.output == 0)
				{
					// Draws a closing line across the full width, finalizes and saves; pdffilename
					// is read again from fname after the save.
					munka.PDFReport.Vonalrajzol(0.0, 100.0);
					munka.PDFReport.Veglegesit();
					munka.PDFReport.kellsave = true;
					byte[] pdfadat = new byte[1];
					munka.PDFReport.pdfSave(ref pdfadat);
					munka.par.pdffilename = munka.PDFReport.fname;
				}
				if (munka.par.output == 1)
				{
					munka.csv.Save();
				}
				// sikeres never changes, so the result is false only on a cancellation or on an
				// exception caught below.
				return sikeres && !munka.bbreak;
			}
			catch (Exception ex)
			{
				// Any exception, including one from the setup steps, is shown in a message box and
				// the method returns false.
				MessageBox.Show(Application.Current.MainWindow, ex.Message);
			}
			return false;
		}
	}
}
