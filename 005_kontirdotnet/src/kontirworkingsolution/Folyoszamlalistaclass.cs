using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace kontirdotnet
{
  public partial class kontirdataprovider
  {
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool Folyoszamlalista(ref Listaparams parx)
    {
      try
      {
        par = parx;
        bbreak = false;
        _wkdc = new kontirdataEntities(ConnString);
        var loguserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
        var balolen = true;
        var idoszak = GetIdoszakParam((int)parx.idoszak_azonosito);
        PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

        if (par.output == 0)
        {
          pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, idoszak);
          par.pdffilename = PDFReport.fname;

          var meret = 0;
          if (par.pdfoldaltip == 0)
          {
            meret = 8;
          }
          else
          {
            meret = 9;
          }

          PDFReport.r[1].fontsize = meret + 1;
          PDFReport.r[1].fontstyle = 2;
          PDFReport.r[1].balmargo = 0;
          PDFReport.r[1].tablaszelesseg = 100;
          PDFReport.r[1].oszlopokszama = 5;
          PDFReport.r[1].fejlecadat[0] = "";
          PDFReport.r[1].szelesseg[0] = 30;
          PDFReport.r[1].fejlecadat[1] = "";
          PDFReport.r[1].szelesseg[1] = 10;
          PDFReport.r[1].fejlecadat[2] = "";
          PDFReport.r[1].szelesseg[2] = 10;
          PDFReport.r[1].fejlecadat[3] = "";
          PDFReport.r[1].szelesseg[3] = 30;
          PDFReport.r[1].fejlecadat[4] = "";
          PDFReport.r[1].szelesseg[4] = 20;

          PDFReport.r[2].fontsize = meret;
          PDFReport.r[2].fontstyle = 0;
          PDFReport.r[2].balmargo = 0;
          PDFReport.r[2].tablaszelesseg = 100;
          PDFReport.r[2].oszlopokszama = 15;

          PDFReport.r[2].fejlecadat[0] = "";
          PDFReport.r[2].fejlecadat[1] = "";
          PDFReport.r[2].fejlecadat[2] = "";
          PDFReport.r[2].fejlecadat[3] = "";
          PDFReport.r[2].fejlecadat[4] = "";
          PDFReport.r[2].fejlecadat[5] = "";
          PDFReport.r[2].fejlecadat[6] = "";
          PDFReport.r[2].fejlecadat[7] = "";
          PDFReport.r[2].fejlecadat[8] = "";
          PDFReport.r[2].fejlecadat[9] = "";
          PDFReport.r[2].fejlecadat[10] = "";
          PDFReport.r[2].fejlecadat[11] = "";
          PDFReport.r[2].fejlecadat[12] = "";
          PDFReport.r[2].fejlecadat[13] = "";
          PDFReport.r[2].fejlecadat[14] = "";

          if (par.devizamegjelenjen) {
            PDFReport.r[2].szelesseg[0] = 6;
            PDFReport.r[2].szelesseg[1] = 3;
            PDFReport.r[2].szelesseg[2] = par.sorszamis ? 6 : 0;
            PDFReport.r[2].szelesseg[3] = par.bizkodis ? 6 : 0;
            PDFReport.r[2].szelesseg[4] = 8 + (!par.bizkodis ? 6 : 0) + (!par.sorszamis ? 6 : 0) + (par.osszevonas ? 5 : 0);
            PDFReport.r[2].szelesseg[5] = 7;
            PDFReport.r[2].szelesseg[6] = 6;
            PDFReport.r[2].szelesseg[7] = par.osszevonas ? 0 : 5;
            PDFReport.r[2].szelesseg[10] = 6;
            PDFReport.r[2].szelesseg[11] = 2;
            PDFReport.r[2].szelesseg[8] = 9;
            PDFReport.r[2].szelesseg[9] = 9;
            PDFReport.r[2].szelesseg[12] = 9;
            PDFReport.r[2].szelesseg[13] = 9;
            PDFReport.r[2].szelesseg[14] = 9;
          } else {
            PDFReport.r[2].szelesseg[0] = 8;
            PDFReport.r[2].szelesseg[1] = 3;
            PDFReport.r[2].szelesseg[2] = par.sorszamis ? 6 : 0;
            PDFReport.r[2].szelesseg[3] = par.bizkodis ? 6 : 0;
            PDFReport.r[2].szelesseg[4] = 12 + (!par.bizkodis ? 6 : 0) + (!par.sorszamis ? 6 : 0) + (par.osszevonas ? 5 : 0);
            PDFReport.r[2].szelesseg[5] = 7.5;
            PDFReport.r[2].szelesseg[6] = 7.5;
            PDFReport.r[2].szelesseg[7] = par.osszevonas ? 0 : 5;
            PDFReport.r[2].szelesseg[10] = 7;
            PDFReport.r[2].fejlecadat[11] = "";
            PDFReport.r[2].szelesseg[11] = 2;
            PDFReport.r[2].szelesseg[8] = 12;
            PDFReport.r[2].fejlecadat[9] = string.Empty;
            PDFReport.r[2].szelesseg[9] = 0;
            PDFReport.r[2].szelesseg[12] = 12;
            PDFReport.r[2].fejlecadat[13] = string.Empty;
            PDFReport.r[2].szelesseg[13] = 0;
            PDFReport.r[2].szelesseg[14] = 12;
          }

          PDFReport.r[2].igazitas[7] = 2;
          PDFReport.r[2].igazitas[8] = 2;
          PDFReport.r[2].igazitas[9] = 2;
          PDFReport.r[2].igazitas[12] = 2;
          PDFReport.r[2].igazitas[13] = 2;
          PDFReport.r[2].igazitas[14] = 2;
        }

        csv = new csvcreate();
        csv.Listakod = par.listakod;

        if (par.output == 1) {
          par.pdffilename = csv.filename;
          short n = 1;
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          if (par.sorszamis) { csv.Cellamodi(n++, "", csvCellState.texString); }
          if (par.bizkodis) { csv.Cellamodi(n++, "", csvCellState.texString); }
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          if (par.osszevonas) { csv.Cellamodi(n++, "", csvCellState.texString); }
          csv.Cellamodi(n++, "", csvCellState.texString);
          if (par.devizamegjelenjen) {
            csv.Cellamodi(n++, "", csvCellState.texString);
            csv.Cellamodi(n++, "", csvCellState.texString);
          }
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);

          if (par.devizamegjelenjen) {
            csv.Cellamodi(n++, "", csvCellState.texString);
            csv.Cellamodi(n++, "", csvCellState.texString);
          }

          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Write(true);
        }

        var sql_master = Folyolistasqlmaster(par);
        dsql = Folyolistasqldetail(par);
        b1 = true;

        var x = _wkdc.Database.SqlQuery<Folyoszamlalistaclass>(sql_master, new SqlParameter("@DevisoID", par.devvevoszallitoe),
                                                              new SqlParameter("@PrcspId", par.pcsopid),
                                                              new SqlParameter("@KrUserid", prgvar.Aktuseradat.kruserid),
                                                              new SqlParameter("@ListaKod", par.listakod),
                                                              new SqlParameter("@mettol", par.datumtol),
                                                              new SqlParameter("@medig", par.datumig));
        observable = new ObservableCollection<Folyoszamlalistaclass>(x);
        jx = observable.Count();
        partszerint = new FolyoEgyenlegDevnemenkentLista();
        mindossz = new FolyoEgyenlegDevnemenkentLista();

        ProgressDialog.ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Adatok feldolgozása...",
                                                              new Action<BackgroundWorker, DoWorkEventArgs>((bw, e) => Folyoszamlalistafeldolgozas(bw, e)),
                                                              new ProgressDialog.ProgressDialogSettings(true, true, false));
        if (par.output == 0)
        {
          if (par.sorrend < 2)
          {
            PDFReport.Vonalrajzol(0, 100);
            for (int i = 0; i < PDFReport.r[2].oszlopokszama; i++)
              PDFReport.r[2].adat[i] = string.Empty;
            PDFReport.r[2].fontstyle = 2;
            PDFReport.r[2].adat[4] = "";

            foreach (FolyoEgyenlegDevnemenkent sor in partszerint.lista)
            {
              PDFReport.r[2].adat[par.devizamegjelenjen ? 9 : 10] = sor.devrovnev;
              PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, sor.sumeloir);
              PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, sor.sumkiegy);
              PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, sor.sumegyenleg);
              PDFReport.TablazatSorRajzol(2, false);
            }
          }
          PDFReport.Vonalrajzol(0, 100);
          for (int i = 0; i < PDFReport.r[2].oszlopokszama; i++)
            PDFReport.r[2].adat[i] = string.Empty;
          PDFReport.r[2].fontstyle = 2;
          PDFReport.r[2].adat[4] = "";

          foreach (FolyoEgyenlegDevnemenkent sor in mindossz.lista)
          {
            PDFReport.r[2].adat[par.devizamegjelenjen ? 9 : 10] = sor.devrovnev;
            PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, sor.sumeloir);
            PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, sor.sumkiegy);
            PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, sor.sumegyenleg);
            PDFReport.TablazatSorRajzol(2, false);
          }

          PDFReport.Vonalrajzol(0, 100);

          PDFReport.Veglegesit();
          PDFReport.kellsave = true;
          var bytes = new byte[1];
          PDFReport.pdfSave(ref bytes);
          par.pdffilename = PDFReport.fname;
        }
        if (par.output == 1)
          csv.Save();

        return balolen && !bbreak;
      }
      catch
      {
        return false;
      }
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public List<munkaszamDisplay> GetAllFelbonttipmindkijeloleshez(int listakod, short Tipus)
    {
			List<munkaszamDisplay> Balkotesekeles = new List<munkaszamDisplay>();
			using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
			{
				List<int> Balkiv_kv_kh = (from c in _wkdc.kiv_kv_kh
										  where c.listakod == listakod &&
										  c.kruserid == prgvar.Aktuseradat.kruserid &&
										  c.fbonttip == Tipus
										  select c.felbonttipid).ToList();

				var multlikotes = from c in _wkdc.felbonttipkhp
								  where c.fbonttip == Tipus
								  orderby c.fbontnev
								  select c;

				foreach (felbonttipkhp item in multlikotes)
				{
					Balkotesekeles.Add(new munkaszamDisplay
					{
						fbontleiras = item.fbontleiras,
						fbontnev = item.fbontnev,
						fbonttip = item.fbonttip,
						felbaktiv = item.felbaktiv,
						felbonttipid = item.felbonttipid,
						van = Balkiv_kv_kh.Find(x => x == item.felbonttipid) != default(int)
					});
				}
			}
			return Balkotesekeles;
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool MunkaszamKijeloltSave(List<munkaszamDisplay> adatok, int listakod, short Tipus)
		{
			var _wkdc = new kontirdataEntities(ConnString);

			DbContextTransaction trans = null;
			try
			{
				_wkdc.Database.Connection.Open();

				trans = _wkdc.Database.BeginTransaction();

				var multif = from c in _wkdc.kiv_kv_kh
							 where c.listakod == listakod &&
							 c.kruserid == prgvar.Aktuseradat.kruserid &&
							 c.fbonttip == Tipus
							 select c;

				foreach (kiv_kv_kh item in multif)
				{
					_wkdc.kiv_kv_kh.Remove(item);
				}

				foreach (munkaszamDisplay item in adatok)
				{
					if (item.van == true)
					{
						kiv_kv_kh ur = new kiv_kv_kh();
						ur.kruserid = prgvar.Aktuseradat.kruserid;
						ur.listakod = listakod;
						ur.fbonttip = Tipus;
						ur.felbonttipid = item.felbonttipid;
						_wkdc.kiv_kv_kh.Add(ur);
					}
				}
				_wkdc.SaveChanges();
				trans.Commit();
				return true;
			}
			catch
			{
				if (trans != null)
					trans.Rollback();
				return false;
			}
			finally
			{
				if (_wkdc.Database.Connection.State == ConnectionState.Open)
					_wkdc.Database.Connection.Close();
			}
		}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string Munkaszamlista1SqlOszlopok(Listaparams par)
		{
			string Balsql2 = string.Empty;
			Balsql2 += System.Environment.NewLine + "n".ToString();
			if (par.mkell) {
				Balsql2 += System.Environment.NewLine + ", m.*".ToString();
				Balsql2 += System.Environment.NewLine + ", m.fbontleiras as 'Munkaszám - Leírása'".ToString();
			}
			if (par.khkell) {
				Balsql2 += System.Environment.NewLine + ", kh.*".ToString();
				Balsql2 += System.Environment.NewLine + ", kh.felhnev as 'Ü. felhasználó'".ToString();
			}
			if (par.kvkell) {
				Balsql2 += System.Environment.NewLine + ", kv.*".ToString();
				Balsql2 += System.Environment.NewLine + ", kv.felhnev as 'V. felhasználó'".ToString();
			}
			Balsql2 += System.Environment.NewLine;
			return Balsql2;
		}
  }
}
