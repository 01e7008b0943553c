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
		private sealed class qt
		{
			public kontirdataprovider cty;
			public Listaparams par;
			public bool bbreak;
			public kontirdataEntities _wkdc;
			public TPDFReport PDFReport;
			public csvcreate csv;
			public bool b2;
			public bool elso;
			public int jx;
			public ObservableCollection<fokonyvitorzsdisplay> observable;
			// a Kartonlista háttérmunkája: főkönyvi számonként a karton (a kontirdataprovider.Kartonlista munkája)
			internal void cuf(BackgroundWorker bw, DoWorkEventArgs we)
			{
				cty.Kartonlista(Application.Current.MainWindow, bw, we, par, observable, _wkdc, PDFReport, csv);
				bbreak = we.Cancel;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Kartonlista(ref Listaparams parx)
		{
			try
			{
				kontirdataprovider.qt qt = new qt();
				qt.cty = this;
				qt.par = parx;
				qt.bbreak = false;
				qt._wkdc = new kontirdataEntities(this.ConnString);
				int aktuserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
				bool sikeres = true;
				string idoszakParam = this.GetIdoszakParam((int)parx.idoszak_azonosito);
				qt.PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
				if (qt.par.output == 0)
				{
					pdflistafejlecekkitolt(qt._wkdc, ref qt.PDFReport, qt.par, idoszakParam);
					qt.par.pdffilename = qt.PDFReport.fname;
					int betumeret = 0;
					if (qt.par.pdfoldaltip == 0)
					{
						betumeret = 8;
					}
					else
					{
						betumeret = 9;
					}
					qt.PDFReport.r[1].fontsize = betumeret + 1;
					qt.PDFReport.r[1].fontstyle = 2;
					qt.PDFReport.r[1].balmargo = 0.0;
					qt.PDFReport.r[1].tablaszelesseg = 100.0;
					qt.PDFReport.r[1].oszlopokszama = 2;
					qt.PDFReport.r[1].fejlecadat[0] = "Könyvelési tétel lista" + ((qt.par.tipus == 0) ? string.Empty : " - Gyors kontírozás");
					qt.PDFReport.r[1].szelesseg[0] = ((qt.par.tipus == 0) ? 10 : 100);
					qt.PDFReport.r[1].fejlecadat[1] = "Partner";
					qt.PDFReport.r[1].szelesseg[1] = ((qt.par.tipus == 0) ? 90 : 0);
					qt.PDFReport.r[2].fontsize = betumeret;
					qt.PDFReport.r[2].fontstyle = 0;
					qt.PDFReport.r[2].fejfontstyle = 2;
					qt.PDFReport.r[2].balmargo = 0.0;
					qt.PDFReport.r[2].tablaszelesseg = 100.0;
					qt.PDFReport.r[2].oszlopokszama = 12;
					qt.PDFReport.r[2].fejlecadat[0] = "Kontírozás";
					qt.PDFReport.r[2].szelesseg[0] = ((!qt.par.bizkodis) ? 0 : 7);
					qt.PDFReport.r[2].fejlecadat[1] = "Dátum";
					qt.PDFReport.r[2].szelesseg[1] = 8.0;
					qt.PDFReport.r[2].fejlecadat[2] = "Típus";
					qt.PDFReport.r[2].szelesseg[2] = (double)(7 + (qt.par.bizkodis ? 0 : 7));
					qt.PDFReport.r[2].fejlecadat[3] = "Számla sorszám";
					qt.PDFReport.r[2].szelesseg[3] = ((!qt.par.sorszamis) ? 0 : 7);
					qt.PDFReport.r[2].fejlecadat[4] = "Számlatükör";
					qt.PDFReport.r[2].szelesseg[4] = ((qt.par.tipus != 0) ? 6 : 0);
					qt.PDFReport.r[2].fejlecadat[5] = "Szla.szám";
					qt.PDFReport.r[2].szelesseg[5] = 6.0;
					qt.PDFReport.r[2].fejlecadat[6] = "Partner";
					qt.PDFReport.r[2].szelesseg[6] = (double)(8 + (qt.par.sorszamis ? 0 : 7) + ((qt.par.tipus == 0) ? 6 : 0) + (qt.par.megjegyzesis ? 0 : 7));
					qt.PDFReport.r[2].fejlecadat[7] = "Megjegyzés";
					qt.PDFReport.r[2].szelesseg[7] = (double)(qt.par.megjegyzesis ? 7 : 0);
					qt.PDFReport.r[2].fejlecadat[8] = "Bruttó forint";
					qt.PDFReport.r[2].szelesseg[8] = 11.0;
					qt.PDFReport.r[2].fejlecadat[9] = "Bruttó dev.";
					qt.PDFReport.r[2].szelesseg[9] = 11.0;
					qt.PDFReport.r[2].fejlecadat[10] = "Fogyasztásiadó-alap";
					qt.PDFReport.r[2].szelesseg[10] = 11.0;
					qt.PDFReport.r[2].fejlecadat[11] = "Általános forgalmi adó";
					qt.PDFReport.r[2].szelesseg[11] = 11.0;
					qt.PDFReport.r[2].igazitas[8] = 2;
					qt.PDFReport.r[2].igazitas[9] = 2;
					qt.PDFReport.r[2].igazitas[10] = 2;
					qt.PDFReport.r[2].igazitas[11] = 2;
				}
				qt.csv = new csvcreate();
				qt.csv.Listakod = qt.par.listakod;
				if (qt.par.output == 1)
				{
					qt.par.pdffilename = qt.csv.filename;
					int oszlop = 1;
					qt.csv.Cellamodi(oszlop++, "Könyvelési tétel lista", csvCellState.texString);
					qt.csv.Cellamodi(oszlop++, "Gyors kontírozás - kijelöltek", csvCellState.texString);
					qt.csv.Cellamodi(oszlop++, "Dátum", csvCellState.texString);
					qt.csv.Cellamodi(oszlop++, "Automata típus", csvCellState.texString);
					qt.csv.Cellamodi(oszlop++, "Könyvelési szám", csvCellState.texString);
					qt.csv.Cellamodi(oszlop++, "Típus", csvCellState.texString);
					qt.csv.Cellamodi(oszlop++, "Partner", csvCellState.texString);
					qt.csv.Cellamodi(oszlop++, "Bruttó forint", csvCellState.texString);
					qt.csv.Cellamodi(oszlop++, "Bruttó dev.", csvCellState.texString);
					if (qt.par.megjegyzesis)
					{
						qt.csv.Cellamodi(oszlop++, "Megjegyzés", csvCellState.texString);
					}
					if (qt.par.bizkodis)
					{
						qt.csv.Cellamodi(oszlop++, "Tranzakció kód", csvCellState.texString);
					}
					if (qt.par.sorszamis)
					{
						qt.csv.Cellamodi(oszlop++, "Számla sorszám", csvCellState.texString);
					}
					if (qt.par.sorrend == 2)
					{
						qt.csv.Cellamodi(oszlop++, "Leterhelési összeg", csvCellState.texString);
					}
					qt.csv.Write(true);
				}
				qt.b2 = true;
				qt.elso = true;
				List<fokonyvitorzsdisplay> list = new List<fokonyvitorzsdisplay>();
				if (qt.par.tipus == 0)
				{
					foreach (fokonyvitorzsdisplay fokonyvitorzsdisplay in from x in qt._wkdc.szamlatukor
					where x.f01.CompareTo(qt.par.fokonyviszamtol) >= 0 && x.f01.CompareTo(qt.par.fokonyviszamig) <= 0 && x.f00 == "I" && (int)x.idoszak_azonosito == (int)qt.par.idoszak_azonosito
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
					if (!qt.par.mindenfokonyviszam)
					{
						string sqlQuery = "select s25 from dbo.kontirsav where s05 <= @p0 and idoszak_azonosito = @p1\r\nunion\r\nselect s27 from dbo.kontirsav where s05 <= @p0 and idoszak_azonosito = @p1";
						List<string> fok = (from x in qt._wkdc.Database.SqlQuery<string>(sqlQuery, new object[]
						{
							qt.par.datumig,
							qt.par.idoszak_azonosito
						})
						select x).ToList<string>();
						foreach (fokonyvitorzsdisplay item in list)
						{
							item.van = !string.IsNullOrEmpty(fok.Find((string x) => x == item.f01));
						}
						list.RemoveAll((fokonyvitorzsdisplay f) => !f.van);
					}
				}
				else
				{
					list.Add(new fokonyvitorzsdisplay
					{
						f01 = qt.par.fokonyviszamtol,
						van = true
					});
				}
				qt.observable = new ObservableCollection<fokonyvitorzsdisplay>(list);
				qt.jx = qt.observable.Count<fokonyvitorzsdisplay>();
				ProgressDialogResult progressDialogResult = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Kérem várjon,a lista készítése folyamatban van", new Action<BackgroundWorker, DoWorkEventArgs>(qt.cuf), new ProgressDialogSettings(true, true, false));
				if (qt.par.output == 0)
				{
					qt.PDFReport.Vonalrajzol(0.0, 100.0);
					qt.PDFReport.Veglegesit();
					qt.PDFReport.kellsave = true;
					byte[] pdfadat = new byte[1];
					qt.PDFReport.pdfSave(ref pdfadat);
					qt.par.pdffilename = qt.PDFReport.fname;
				}
				if (qt.par.output == 1)
				{
					qt.csv.Save();
				}
				return sikeres && !qt.bbreak;
			}
			catch (Exception ex)
			{
				MessageBox.Show(Application.Current.MainWindow, ex.Message);
			}
			return false;
		}
	}
}
