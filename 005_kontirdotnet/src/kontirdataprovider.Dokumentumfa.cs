/*
 * Builds the category, year and document tree shown to the user and opens stored document files by
 * their GUID. GetTreeAdat reads top-level categories through KategoriakRead(0), adds each one's
 * subcategories, and, depending on tip, fills those subcategories through other methods of the
 * class, including GetTreeAdatEv, which adds year nodes from the wkdc.dokumentumok and wkdc.dockat
 * tables. GetTreeAdatDokumentumokEvBiztipidBszam lists the documents of one year, biztipid and
 * bszam under a node, and GetMainIcon supplies each node's image. DokView looks up a document's
 * file in prgvar.DokDirCeg and shows it either in a separate viewer or inside a given Grid.
 * EgyDokKiolvas copies one document record into a caller's object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
 
using System.Windows.Baml2006;

using System.Windows.Controls;
using System.Windows.Markup;

using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using System.Windows.Forms.Integration;
using System.Windows.Media.Imaging;

using System.Security.Cryptography.X509Certificates;
using kontirdotnet.tools;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Searches prgvar.DokDirCeg for files named by the GUID with any extension. If several
        /// match, the last name returned by Directory.GetFiles supplies both the path and the
        /// extension. With no Grid the prgvar viewers open the file; with a Grid a viewer control
        /// is embedded in it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DokView(Guid guid, Grid own = null)
        {
            string[] fileEntries = Directory.GetFiles(prgvar.DokDirCeg, guid.ToString() + ".*");
            string doknev = string.Empty;
            string ext = string.Empty;
            foreach (string fileName in fileEntries)
            {
                ext = System.IO.Path.GetExtension(fileName).ToLower();
                doknev = fileName;
            }

            // The Grid is cleared before checking whether a file was found, so an unknown GUID
            // leaves it empty.
            if (own != null) own.Children.Clear();

            if (!string.IsNullOrEmpty(doknev))
            {
                switch (ext)
                {
                    // The extension was lowered, so ".PDF" on disk also lands here.
                    case ".pdf":
                        if (own == null)
                        {
                            prgvar.PdfView(doknev);
                        }
                        else
                        {
                           

                            // Create the interop host control.
                            System.Windows.Forms.Integration.WindowsFormsHost host =
                                new System.Windows.Forms.Integration.WindowsFormsHost();

                            // PdfUserControl is placed in a WindowsFormsHost because host.Child
                            // takes a Windows Forms control, not a WPF element.
                            var axPDF = new kontirdotnet.tools.PdfUserControl();

                            // The host joins the Grid first, then receives the PDF control, and
                            // only then is the file loaded.
                            own.Children.Add(host);

                            host.Child = axPDF;
                            axPDF.LoadPdf(doknev);
                                                       
                        }
                        break;
                    case ".jpg":
                    case ".jpeg":
                    case ".jpe":
                    case ".bmp":
                    case ".wmf":
                    case ".emf":
                    case ".gif":
                    case ".tif":
                    case ".tiff":
                    case ".png":
                        if (own == null)
                        {
                            prgvar.ImageView(doknev);
                        }
                        else
                        {
                            // The image control is added to the Grid before ImageLoad reads the
                            // file.
                            imageviewusercontrol kepV = new imageviewusercontrol();
                            own.Children.Add(kepV);
                            kepV.ImageLoad(doknev);
                        }
                        break;
                    // Any other extension, for example ".csv", is shown only in the separate
                    // viewer; when a Grid is given nothing is added and it stays empty.
                    default:
                        if (own == null) prgvar.CsvView(doknev);
                        break;
                }

            }
        }
        /// <summary>
        /// szint 100 asks for the shell's small icon for the extension ext; any other value selects
        /// a PNG from the application resources. Returns null for szint 100 when ext is blank or
        /// the shell gives no icon.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BitmapSource GetMainIcon(short szint,string ext="")
        {
            BitmapSource retvalue = null;

            if (szint == 100)
            {
                if (!string.IsNullOrWhiteSpace(ext))
                {
                    System.Drawing.Icon ic = Icons.IconFromExtensionShell(ext, Icons.SystemIconSize.Small);
                    if (ic != null)
                    {
                        // The System.Drawing icon is written to a memory stream and decoded as a
                        // WPF image, and the first frame becomes the result.
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        ic.Save(ms);
                        IconBitmapDecoder ibd = new IconBitmapDecoder(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
                        retvalue = ibd.Frames[0];
                    }
                } 
            }
            else
            {

            // In this file 0 marks top-level category nodes, 1 subcategory nodes and 2 year nodes;
            // an unlisted value falls back to the same image as 0.
            Uri iconUri = null;
            switch (szint)
            {
                case 0:
                    iconUri = new System.Uri("Resources/WF_616_NoDouble_16xLG.png", UriKind.Relative);
                    break;
                case 1:
                    iconUri = new System.Uri("Resources/WF_616_Double_16xLG.png", UriKind.Relative);
                    break;
                case 2:
                    iconUri = new System.Uri("Resources/WF_616_DoubleDown_16xLG.png", UriKind.Relative);
                        break;
                    case 3:
                    iconUri = new System.Uri("Resources/WF_616_DoubleDownForbidden_16xLG.png", UriKind.Relative);
                        break;
                case 4:
                    iconUri = new System.Uri("Resources/WF_616_DoubleDownForbidden_Red_16xLG.png", UriKind.Relative);
                    break;
                case 5:
                    iconUri = new System.Uri("Resources/WF_Notebook_W_Star_16xLG.png", UriKind.Relative);
                    break;
                default:
                    iconUri = new System.Uri("Resources/WF_616_NoDouble_16xLG.png", UriKind.Relative);
                    break;
                    

            }

            retvalue = new BitmapImage(iconUri);
            }


            return retvalue;
        }
        /// <summary>
        /// Replaces the node's children with its documents whose ev, biztipid and bszam equal the
        /// node's, sorted by doknev. Each child's icon comes from the extension of its file on
        /// disk, so a document with no file gets a null image.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetTreeAdatDokumentumokEvBiztipidBszam(dokTreeAdat adat)
        {
            var query00 =
                        from d in wkdc.dokumentumok
                        where
                          d.ev == adat.ev &&
                          d.biztipid == adat.biztipid &&
                          d.bszam == adat.bszam
                        orderby d.doknev
                        select new { d.ev,d.biztipid,d.bszam, d.dokid,d.dokguid, d.doknev };
            // Children are cleared rather than appended, so calling this again on the same node
            // does not duplicate entries.
            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();
            else adat.Children.Clear();

            foreach (var item in query00)
            {
                dokTreeAdat entry = new dokTreeAdat();

                entry.foid = adat.foid;
                entry.id = adat.id;
                entry.ev = adat.ev;
                entry.biztipid = Convert.ToInt32(item.biztipid);
                // bszam comes from the parent, but the where clause makes it equal to the row's
                // value anyway.
                entry.bszam = Convert.ToInt32(adat.bszam);
                entry.partnerid = 0;
                // A null dokguid becomes Guid.Empty before it is used to search for the file.
                entry.dokguid = item.dokguid ?? Guid.Empty;
                entry.dokid = Convert.ToInt32(item.dokid);
                entry.Name = item.doknev;
                string[] fileEntries = Directory.GetFiles(prgvar.DokDirCeg, entry.dokguid.ToString() + ".*");
                string ext = string.Empty;
                foreach (string fileName in fileEntries)
                {
                    ext = System.IO.Path.GetExtension(fileName).ToLower();
                }

                entry.imgsource = GetMainIcon(100,ext);

                entry.tipus = rendszer.Dokumentum;
                adat.Children.Add(entry);
            }


        }


        /// <summary>
        /// Adds one year node for each distinct nonzero year among documents linked to category
        /// adat.id through dockat. Existing children are kept and the year nodes are appended after
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetTreeAdatEv(dokTreeAdat adat, bool kell = false)
        {
            var query0 = from d in wkdc.dokumentumok
                         from dk in wkdc.dockat
                         where
                             ((d.dokid == dk.dokid) && (dk.kategoriaid == adat.id))
                             && (d.ev != 0)
                         select new { d, dk };


            // The year filter repeats the one in query0, and only the year is projected, so rows
            // differ only by year.
            var query = from d in query0
                        where
                        d.d.ev!=0
                        orderby d.d.ev
                        select new { d.d.ev };
            var query2 = from e in query
                         select new { e.ev };
         // Distinct collapses duplicates: three documents in two different years yield two year
         // nodes.
         var query3 = query2.Distinct();

            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();

            foreach (var item in query3)
            {
                dokTreeAdat entry = new dokTreeAdat();

                entry.foid = adat.foid;
                entry.id = adat.id;
                entry.ev = Convert.ToInt16(item.ev);
                entry.biztipid = 0;
                entry.bszam = 0;
                entry.partnerid = 0;
                entry.Name = item.ev.ToString();
                entry.imgsource = GetMainIcon(2);
                entry.tipus = rendszer.Ev;
                adat.Children.Add(entry);
            }


        }
        /// <summary>
        /// Returns a two-level list: one node per top-level category, each holding its
        /// subcategories. tip 0 fills subcategories with documents and years, tip 1 with documents
        /// and partners; any other tip leaves them unfilled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<dokTreeAdat> GetTreeAdat(short tip)
        {
            List<dokTreeAdat> retvalue = new List<dokTreeAdat>();

            var query1 = KategoriakRead(0);

            foreach (kategoria item in query1)
            {

                dokTreeAdat newentry = new dokTreeAdat();
                newentry.id = item.kategoriaid;
                // A top-level node's foid is its own id and is copied into every subcategory, so
                // deeper nodes keep track of their top category.
                newentry.foid = item.kategoriaid;
                newentry.ev = 0;
                newentry.biztipid = 0;
                newentry.bszam = 0;
                newentry.partnerid = 0;
                newentry.Name = item.kategorianev;
                newentry.imgsource = GetMainIcon(0);
                newentry.tipus = rendszer.Csoport;
                // Subcategories are read by the parent's kategoriaid.
                var query2 = KategoriakRead(item.kategoriaid);
                newentry.Children = new List<dokTreeAdat>();

                foreach (kategoria item2 in query2)
                {
                    dokTreeAdat newentry2 = new dokTreeAdat();
                    newentry2.id = item2.kategoriaid;
                    newentry2.foid = newentry.foid;
                    newentry2.ev = 0;
                    newentry2.Name = item2.kategorianev;
                    newentry2.imgsource = GetMainIcon(1);
                    newentry2.tipus = rendszer.Kategoria;

                    if (tip == 0)
                    {
                        GetTreeAdatDokumentumokCsakalkategoria(newentry2);
                        GetTreeAdatEv(newentry2);
                    }
                    if (tip == 1)
                    {
                        GetTreeAdatDokumentumokCsakalkategoriaNoPartner(newentry2);                       
                        GetTreeAdatPartner(newentry2);
                    }

                    newentry.Children.Add(newentry2);
                };
                retvalue.Add(newentry);

            }

            return retvalue;

        }
        /// <summary>
        /// Copies the fields of the record whose dokid equals id into adat. If no row matches, adat
        /// is left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EgyDokKiolvas(ref dokumentumok adat, int id)
        {
            var qry = from elem in wkdc.dokumentumok
                      where elem.dokid == id
                      select elem;
            foreach (var item in qry)
            {
            adat.biztipid= item.biztipid ;
            adat.bszam= item.bszam ;
            adat.dokguid= item.dokguid ;
            adat.dokid= item.dokid ;
            adat.dokmegjegyzes= item.dokmegjegyzes ;
            adat.doknev= item.doknev ;
            adat.ev= item.ev ;
            adat.partnerid= item.partnerid ;

            }


        }
  
    }
}
