using System;
using System.Windows;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    public string vskartonListasqlosszeallit(Listaparams par)
        {
            string szamla2like38 = Fokonyviszamok2like(par.fokonyviszamtol, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(119738));
            string szamla2like39 = Fokonyviszamok2like(par.fokonyviszamtol, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(119748));
            string imSql40 = string.Empty;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(162250) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(70046) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77130) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194386) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194668) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(189736) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(189736) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194768) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194842) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194896) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(163276) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194668) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(189762) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(189762) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194768) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194950) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195004) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(163686) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194668) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195058) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195210) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194768) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195232) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195412) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(164492) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194668) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195210) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195058) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194768) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195462) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(194748) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195512) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(165272) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195692) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(187106) + Environment.NewLine;
            if (par.partnerek == 0) imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(172496) + Environment.NewLine;
            if (par.partnerek == 1) imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(172516) + Environment.NewLine;
            if (par.partnerek == 2) imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195728) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195906) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196000) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178710) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(172082) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196008) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77424) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196096) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196378) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196452) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196500) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196526) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(189736) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(163276) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196378) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196452) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(189762) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196526) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196500) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(163686) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196378) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196452) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195210) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196526) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196574) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(164492) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196378) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(85438) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196452) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196574) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196526) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195210) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(86428) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(165272) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195692) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196600) + Environment.NewLine;
            if (par.partnerek == 0) imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(172496) + Environment.NewLine;
            if (par.partnerek == 1) imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(172516) + Environment.NewLine;
            if (par.partnerek == 2) imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195728) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(195906) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(167482) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196000) + szamla2like38 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178710) + szamla2like39 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(172082) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196008) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(167570) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(167616) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(167718) + Environment.NewLine;
            imSql40 += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(196638) + Environment.NewLine;
            return imSql40;
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private void TartKovEgyenlegirvskarton(TPDFReport PDFReport, vsKartonclass adat, int r)
        {
            PDFReport.r[r].adat[r == 1 ? 3 : 9] = string.Empty;
            PDFReport.r[r].adat[r == 1 ? 4 : 10] = string.Empty;
            if (adat.tartozik >= adat.kovetel && adat.tartozik != null && adat.kovetel != null)
            {
                PDFReport.r[r].adat[r == 1 ? 3 : 9] = string.Format(prgvar.numformat, adat.tartozik - adat.kovetel);
                PDFReport.r[r].adat[r == 1 ? 4 : 10] = string.Empty;
            }
            if (adat.kovetel > adat.tartozik && adat.kovetel != null && adat.tartozik != null)
            {
                PDFReport.r[r].adat[r == 1 ? 3 : 9] = string.Empty;
                PDFReport.r[r].adat[r == 1 ? 4 : 10] = string.Format(prgvar.numformat, adat.kovetel - adat.tartozik);
            }
        }

    }
}
