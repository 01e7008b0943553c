using System.Collections.Generic;

namespace fSxStKlmqHyEdGRUYu
{
    /// <summary>
    /// Az obfuszkátor szövegtáblája: a hívások azonosítója -> a szöveg.
    /// Ismeretlen azonosító: üres szöveg.
    /// </summary>
    public static class m4bpguG5abU260W8Ln
    {
        private static readonly Dictionary<int, string> tabla = new Dictionary<int, string>
        {
            { 5108, "HUF" },
            { 6096, " " }, // from use
            { 6412, ")" }, // from use
            { 6418, "," }, // from use
            { 6950, "Text" },
            { 6962, "ReadOnly" },
            { 7018, "_" }, // from use
            { 7024, "{0:0.00}" }, // from use
            { 7154, "T" },
            { 7160, "K" },
            { 7166, "dlg_Ujcim" },
            { 7368, "E" },
            { 7732, "egyeb" }, // from use
            { 9748, "D" }, // from use
            { 9934, "C" }, // from use
            { 11436, "F" }, // from use
            { 11470, "MMdd" },
            { 11490, "1" },
            { 11588, ";" }, // from use
            { 11666, "." }, // from use
            { 11672, "H" }, // from use
            { 12464, "\\d{4}\\.\\d{2}\\.\\d{2}" }, // from use
            { 31576, "Betöltésre kerülő új partnerek" }, // from use
            { 48244, "datumtol" },
            { 48264, "datumig" },
            { 50192, "Összeg" }, // from use
            { 50208, "FKT" }, // formula name, ledger debit turnover: no file tells it (README)
            { 50286, "FKK" }, // formula name, ledger credit turnover: no file tells it (README)
            { 50446, "kt_penz_fkszamok" },
            { 50636, "kt_bank_fkszamok" },
            { 50824, "kt_belf_szall_fkszamok" },
            { 50932, "kt_belf_vevo_fkszamok" },
            { 51050, "kt_eu_szall_fkszamok" },
            { 51212, "kt_eu_vevo_fkszamok" },
            { 51384, "kt_kulf_vevo_fkszamok" },
            { 51486, "kt_kulf_szall_fkszamok" },
            { 52184, "Dátum" }, // from use
            { 52198, "Bizonylatszám" }, // from use
            { 52228, "Megnevezés" }, // from use
            { 52688, "{0:### ### ### ##0.##}" },
            { 52742, "yyyy.MM.dd" }, // from use
            { 52822, "I" }, // f00 of a posting account (fokonyvitorzspopup writes "I"); also afabais choice 0
            { 52978, "0" },
            { 52984, " - " }, // from use
            { 52994, "a_" }, // from use
            { 53008, "b_" }, // from use
            { 53024, "c_" }, // from use
            { 55124, "EVTOL" }, // formula name, year from: length from the spacing (README)
            { 55138, "EVIG" }, // formula name, year to: length from the spacing (README)
            { 55150, "HTO" }, // formula name, month from: length from the spacing (README)
            { 55160, "HI" }, // formula name, month to: length from the spacing (README)
            { 55168, "EHA" }, // formula name, the Eha value: length from the spacing (README)
            { 55178, "A számlaszám nem szöveges" }, // from use
            { 55232, "A kezdő év nem egész szám!" }, // from use
            { 55290, "Hibás évtől érték!" }, // from use
            { 55330, "A kezdő hó nem egész szám!" }, // from use
            { 55386, "Hibás kezdő hó!" }, // from use
            { 55424, "A záró év nem egész szám!" }, // from use
            { 55480, "Hibás évig érték!" }, // from use
            { 55518, "A záró hó nem egész szám!" }, // from use
            { 55572, "Hibás záró hó!" }, // from use
            { 55608, "A paraméter nem szöveg!" }, // from use
            { 55660, "A gyűjtőkód nem szöveg!" }, // from use
            { 55716, "Az áfakulcs nem szöveg!" }, // from use
            { 56148, "x" }, // from use
            { 56988, "(" }, // from use
            { 74322, "vastagsag" }, // from use
            { 74366, "font" }, // from use
            { 75016, "<params></params>" }, // from use
            { 76338, ";Password=" }, // from use
            { 76638, "Köv" }, // from use
            { 76648, "Tar" }, // from use
            { 76658, "f01 like '" }, // from use
            { 76682, "%' or " }, // from use
            { 76698, "%'" }, // from use
            { 76706, "()" }, // from use
            { 76714, "(1=1)" }, // from use
            { 76732, " like '" }, // from use
            { 76750, "<>''" }, // from use
            { 76762, " not like '" }, // from use
            { 76788, "%' and " }, // from use
            { 76806, "s25 like '" }, // from use
            { 76830, "%' or s27 like '" }, // from use
            { 76866, "(1 = 1)" }, // from use
            { 76884, "select * from szamlatukor where idoszak_azonosito = {0} and " }, // from use
            { 77028, "---" }, // from use
            { 77038, "dev_raszam_" },
            { 77424, "union all" }, // eszközlisták (kontir.sql)
            { 78236, "Egyenleg" }, // from use
            { 78256, "Lista" }, // from use
            { 78270, "select * from szamlatukor where idoszak_azonosito = {0} and " }, // from use
            { 78414, "order by f01" }, // from use
            { 78442, "penzeszkoz" }, // from use
            { 87328, "from kontirsav" }, // eszközlisták (kontir.sql)
            { 96290, "listakod" }, // from use
            { 96310, "kruserid" }, // from use
            { 98642, ".pdf" }, // from use
            { 99028, "Pénztár" }, // from use
            { 99046, "Bank" }, // from use
            { 99058, "Vevő" }, // from use
            { 99070, "Szállító" }, // from use
            { 99090, "Vegyes" }, // from use
            { 100382, "1" },
            { 102896, "{0:0}" }, // from use
            { 103602, "adoszam" },
            { 103918, "" }, // from use
            { 104692, "HUF" },
            { 104792, "UTF-8" }, // from use
            { 104828, "1.0" }, // from use
            { 108992, "*.ktm" }, // from use: twin GetAllSablon(short) in KontirDataProvider.2.cs
            { 109662, "Partner" }, // T014 arfolyamnyeresegveszteseglista header over item.nev; length not given by the spacing
            { 111454, "partnerid" }, // from use
            { 112622, "tipus" }, // GetAllSablon(string): the template's type attribute, as the shipped template/*.ktm write it
            { 120044, "egy" }, // from use
            { 125398, "User ID=" }, // from use
            { 125418, ";Database=" }, // from use
            { 125442, ";DataSource=" }, // from use
            { 125470, ";Charset=NONE;" }, // from use
            { 125502, "Kontír átvétel" }, // from use
            { 125534, "select count(*) from kontirsavr" }, // Importalnilehete (kontir.sql): rögzített, nem véglegesített tételek
            { 125672, "APEH átvétel" }, // from use
            { 125700, "Importhiba:" }, // from use
            { 125726, ": " }, // from use
            { 125728, "\r\n" }, // from use
            { 125736, "select count(*) from apeh_iasr" }, // Importalnilehete (kontir.sql): rögzített, nem véglegesített vámhatározatok
            { 125950, "\n" }, // from use
            { 125956, "color" }, // from use
            { 128036, "BE" },
            { 128044, "KE" },
            { 128052, "KA" },
            { 134412, "order by 1" }, // eszközlisták (kontir.sql)
            { 134438, "elojel" }, // from use
            { 134454, "ellsz" }, // from use
            { 136452, "SELECT:" },
            { 136478, ":" },
            { 136644, "STARTPENZTARSZAMLA" }, // twin: EgySorCheck (kontirdatamindenegyebhez.cs) asks the cash book's (1) s27 so; the load file (Betoltom) as well
            { 136740, "BANKSZAMLA" }, // twin: EgySorCheck asks the bank book's (2) s27 so
            { 137526, "osszes" }, // from use
            { 145736, "fokonyviszamtol" }, // from use
            { 148200, "kt_forditotttermekbeszerzes_gyujto_kodok_" }, // altparafagyujto writes control name + "_" + year; 41 letters by the spacing
            { 148286, "kt_forditotttermekertekesites_gyujto_kodok_" }, // its pair on the same page (értékesítés)
            { 149472, "Már be lett olvasva!" }, // from use
            { 149520, " - ismeretlen VTSZ szám: " }, // from use
            { 149578, "Bizonylat" }, // from use
            { 149580, " - nincs könyvelési tétel: " }, // from use
            { 149648, " - nincs ilyen bizonylat: " }, // from use
            { 149796, "xml-stylesheet" }, // from use
            { 149828, "type=\"text/xsl\" href=\"vtszkonyveles.xsl\"" }, // from use
            { 149832, "Eszköz" }, // from use
            { 149976, "A fájl nem írható!" }, // from use
            { 150234, "Árf.különb." }, // T014 header over the gain/loss amount (spacing: 11)
            { 150538, "Eszközök átvétele..." }, // from use
            { 150582, "" }, // from use
            { 150586, "Huf" }, // T021 header, named by its width comment (spacing: at most 65)
            { 150720, "Megszakítva!" }, // from use
            { 150740, "0.1" }, // from use
            { 157642, "/" }, // from use
            { 162036, "*" }, // from use
            { 168164, "Főkönyvi szám" }, // from use
            { 169024, "and kontirsav.s60 <> 0" }, // eszközlisták (kontir.sql)
            { 171804, "from kontirsav" }, // eszközlisták (kontir.sql)
            { 173746, ", megszunes.megszunesnev" }, // eszközlisták (kontir.sql)
            { 176382, "Dátumig" }, // from use
            { 176420, "Deviza" }, // T014 header over item.devnev; length not given by the spacing
            { 179954, "order by " }, // eszközlisták (kontir.sql)
            { 182926, "kontirsav.s25" }, // from use (13 characters to 182956; Tartozassql likes it on the debit column)
            { 182956, "kontirsav.s27" }, // from use
            { 194168, "bszam" }, // from use
            { 194182, "br" }, // from use
            { 194190, "Számlák" }, // T014 group header over the invoice date/amount/rate (spacing: 7)
            { 194208, "Kiegyenlítés" }, // T014 group header over the settlement date/amount/rate (spacing: 12)
            { 194236, "Szl.kelt" }, // T014 header over item.dat (spacing: 8)
            { 194256, "Szl.össz." }, // T014 header over item.dbreloir (spacing: 9)
            { 194278, "Szl.árfoly." }, // T014 header over item.arf (spacing: 11)
            { 194304, "Fiz.kelt" }, // T014 header over the settlement date (spacing: 8)
            { 194324, "Fiz.össz." }, // T014 header over the settled amount kiegydev (spacing: 9)
            { 194346, "Fiz.árfoly." }, // T014 header over the settlement rate (spacing: 11)
            { 194372, "N/V" }, // T014 header over Nyereség/Veszteség; length not given by the spacing
            { 203296, "'130024,18;', '130030,18;'," }, // eszközlisták (kontir.sql)
            { 204622, "Dátumtól" }, // from use
            { 207182, "Bizsz." }, // T021 header, named by its width comment (spacing: at most 20)
            { 207226, "Deviza bevétel" }, // from use
            { 207258, "Kiadás" }, // from use
            { 207274, "Forint bevétel" }, // from use
            { 207306, "idoszakazon" }, // from use
            { 208008, "Nyitó" }, // from use
            { 213398, "Könyvelés dátum" }, // T0203 header (spacing: 15)
            { 213432, "Növekedés" }, // T0203 header (spacing: 9)
            { 213454, "Csökkenés" }, // T0203 header (spacing: 9)
            { 213476, "Napok" }, // T0203 header (spacing: 5)
            { 213490, "idoszakazonosito" }, // T0203 SQL parameter (tagikolcsonListasqlosszeallit; spacing: 16)
            { 213526, "fszam" }, // T0203 SQL parameter (tagikolcsonListasqlosszeallit; spacing: 5)
            { 213540, "Átlagos napi egyenleg a választott időszakra (Ft): " }, // T0203 average line (spacing: 51)
            { 213646, "title" }, // from use: twin GetAllSablon(short) in KontirDataProvider.2.cs
            { 217638, "napok" }, // from use: Getallfizfelsz(fszamok, napok, napontul)
            { 217662, "napontul" }, // from use: Getallfizfelsz(fszamok, napok, napontul)
            { 221258, "select eszkoz.*" }, // eszközlisták (kontir.sql)
            { 221300, ", (select top 1 kontirsav.s05 from kontirsav where kontirsav.s90 = eszkoz.eszkkod" }, // eszközlisták (kontir.sql)
            { 221452, "and kontirsav.programkod between 602 and 610 and kontirsav.s05 <= @datumig order by kontirsav.s05, kontirsav.kulcs) as megszunes" }, // eszközlisták (kontir.sql)
            { 221664, "from eszkoz" }, // eszközlisták (kontir.sql)
            { 221682, "from eszkoz" }, // eszközlisták (kontir.sql)
            { 221934, "where 1 = 1" }, // eszközlisták (kontir.sql)
            { 222016, "and eszkoz.eszkkod in (" }, // eszközlisták (kontir.sql)
            { 222052, "select kiveszkoz.eszkkod from kiveszkoz where kiveszkoz.kruserid = @kruserid" }, // eszközlisták (kontir.sql)
            { 222198, "and kiveszkoz.listakod = @listakod)" }, // eszközlisták (kontir.sql)
            { 222384, "and eszkoz.eszkallapot = 1" }, // eszközlisták (kontir.sql)
            { 222442, "eszkoz.eszkkod" }, // eszközlisták (kontir.sql)
            { 222476, "eszkoz.eszknev" }, // eszközlisták (kontir.sql)
            { 222510, "eszkoz.eszkleltariszam" }, // eszközlisták (kontir.sql)
            { 222560, "select kontirsav.s05 as datum, kontirsav.s35 as bszam, kontirsav.s50 as megnevezes," }, // eszközlisták (kontir.sql)
            { 222720, "case when kontirsav.s95 = '100001,18;'" }, // eszközlisták (kontir.sql)
            { 222752, "then kontirsav.s60 else 0 end as brnov," }, // eszközlisták (kontir.sql)
            { 222794, "case when kontirsav.s95 = '130000,18;'" }, // eszközlisták (kontir.sql)
            { 222884, "then kontirsav.s60 else 0 end as brcsokk," }, // eszközlisták (kontir.sql)
            { 222996, "case when kontirsav.s95 in ('130024,18;', '150722,18;') then kontirsav.s60 else 0 end as ecsnov," }, // eszközlisták (kontir.sql)
            { 223106, "case when kontirsav.s95 in ('130030,18;', '150728,18;') then kontirsav.s60 else 0 end as ecscsokk" }, // eszközlisták (kontir.sql)
            { 223236, "where kontirsav.s90 = @eszk" }, // eszközlisták (kontir.sql)
            { 223290, "and kontirsav.s05 <= @datum2" }, // eszközlisták (kontir.sql)
            { 223334, "and kontirsav.s95 in ('100001,18;', '130000,18;'," }, // eszközlisták (kontir.sql)
            { 223434, "'150722,18;', '150728,18;')" }, // eszközlisták (kontir.sql)
            { 223480, "cast(0 as decimal(19, 6)) as ecsnov," }, // eszközlisták (kontir.sql)
            { 223510, "cast(0 as decimal(19, 6)) as ecscsokk" }, // eszközlisták (kontir.sql)
            { 223542, "and kontirsav.s95 in ('100001,18;', '130000,18;')" }, // eszközlisták (kontir.sql)
            { 223618, "select kontirsav.s05, kontirsav.s35, kontirsav.s50," }, // eszközlisták (kontir.sql)
            { 223672, "cast(0 as decimal(19, 6)), cast(0 as decimal(19, 6))," }, // eszközlisták (kontir.sql)
            { 223710, "case when kontirsav.s95 in ('130024,18;', '150722,18;')" }, // eszközlisták (kontir.sql)
            { 223836, "then kontirsav.s60 * eszkoz.eszkecsat / nullif(eszkoz.eszkecsszt, 0)" }, // eszközlisták (kontir.sql)
            { 223952, "else 0 end," }, // eszközlisták (kontir.sql)
            { 224068, "case when kontirsav.s95 in ('130030,18;', '150728,18;')" }, // eszközlisták (kontir.sql)
            { 224184, "then kontirsav.s60 * eszkoz.eszkecsat / nullif(eszkoz.eszkecsszt, 0)" }, // eszközlisták (kontir.sql)
            { 224300, "else 0 end" }, // eszközlisták (kontir.sql)
            { 224416, "from kontirsav" }, // eszközlisták (kontir.sql)
            { 224532, "inner join eszkoz on eszkoz.eszkkod = kontirsav.s90" }, // eszközlisták (kontir.sql)
            { 224648, "where kontirsav.s90 = @eszk" }, // eszközlisták (kontir.sql)
            { 224764, "and kontirsav.s05 <= @datum2" }, // eszközlisták (kontir.sql)
            { 224806, "and kontirsav.s95 in ('130024,18;', '130030,18;'," }, // eszközlisták (kontir.sql)
            { 224834, "'150722,18;', '150728,18;')" }, // eszközlisták (kontir.sql)
            { 224866, "and kontirsav.s60 <> 0" }, // eszközlisták (kontir.sql)
            { 224914, "and isnull(eszkoz.eszkecsszt, 0) <> 0" }, // eszközlisták (kontir.sql)
            { 224974, "and isnull(eszkoz.eszkecsat, 0) <> 0" }, // eszközlisták (kontir.sql)
            { 225052, "Br. növ" }, // from use
            { 225070, "Br. csökk" }, // from use
            { 225092, "Br.egyenleg" }, // from use
            { 225118, "Écs. növ" }, // from use
            { 225138, "Écs. csökk" }, // from use
            { 225162, "Écs egyenleg" }, // from use
            { 225190, "Nettó érték" }, // from use
            { 225216, "select eszkoz.*" }, // eszközlisták (kontir.sql)
            { 225250, ", isnull(eszkoz.eszknyitobrutto, 0)" }, // eszközlisták (kontir.sql)
            { 225302, "+ isnull((select sum(case" }, // eszközlisták (kontir.sql)
            { 225338, "when kontirsav.s95 = '100001,18;' then kontirsav.s60" }, // eszközlisták (kontir.sql)
            { 225374, "when kontirsav.s95 = '130000,18;' then -kontirsav.s60" }, // eszközlisták (kontir.sql)
            { 225416, "else 0" }, // eszközlisták (kontir.sql)
            { 225460, "end)" }, // eszközlisták (kontir.sql)
            { 225644, "where kontirsav.s90 = eszkoz.eszkkod" }, // eszközlisták (kontir.sql)
            { 225760, "and kontirsav.s05 <= @mddatum), 0)" }, // eszközlisták (kontir.sql)
            { 225952, "as brutto" }, // eszközlisták (kontir.sql)
            { 226032, ", isnull(eszkoz.eszknyitoecsszt, 0) + isnull((select sum(case when kontirsav.s95 in ('130024,18;', '150722,18;') then kontirsav.s60 when kontirsav.s95 in ('130030,18;', '150728,18;') then -kontirsav.s60 else 0 end)" }, // eszközlisták (kontir.sql)
            { 226274, "as elszecs" }, // eszközlisták (kontir.sql)
            { 226356, "from eszkoz" }, // eszközlisták (kontir.sql)
            { 226408, "outer apply (select top 1 kontirsav.s45 as megszunesnev from kontirsav where kontirsav.s90 = eszkoz.eszkkod and kontirsav.programkod between 602 and 610 order by kontirsav.s05, kontirsav.kulcs) as megszunes" }, // eszközlisták (kontir.sql)
            { 226436, "and eszkoz.eszkallapot = 1" }, // eszközlisták (kontir.sql)
            { 226490, "select eszkoz.eszkkod from eszkoz where eszkoz.eszkecskezd <= @mddatum" }, // eszközlisták (kontir.sql)
            { 226624, "and eszkoz.eszkkod not in (select kontirsav.s90 from kontirsav where kontirsav.s90 is not null" }, // eszközlisták (kontir.sql)
            { 226762, "and kontirsav.programkod between 602 and 610 and kontirsav.s05 <= @mddatum))" }, // eszközlisták (kontir.sql)
            { 226832, "eszkoz.eszkkod" }, // eszközlisták (kontir.sql)
            { 226852, "eszkoz.eszknev" }, // eszközlisták (kontir.sql)
            { 226872, "eszkoz.eszkleltariszam" }, // eszközlisták (kontir.sql)
            { 243408, "Határidő" }, // from use
            { 243430, "Előírt adó" }, // from use
            { 243456, "Teljesítés" }, // from use
            { 243480, "Tip." }, // from use
            { 243492, "Pénzforg." }, // from use
            { 243514, "Jel" }, // from use
            { 243524, "Könyv.dát." }, // from use
            { 243548, "Könyvelés dátuma" }, // from use
            { 247788, "." }, // from use
            { 255606, "tartozas" }, // from use
            { 255626, "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\" }, // from use
            { 255732, "A program futtatásához .NET Framework 4.6.1 vagy újabb változat szükséges!" }, // from use
            { 256992, "Release" }, // from use
            { 257010, "4.7.2 or later" }, // from use
            { 257050, "4.7.1" }, // from use
            { 257064, "4.7" }, // from use
            { 257074, "4.6.2" }, // from use
            { 257088, "4.6.1" }, // from use
            { 257102, "4.6" }, // from use
            { 257112, "4.5.2" }, // from use
            { 257126, "4.5.1" }, // from use
            { 257140, "4.5" }, // from use
            { 257150, "penztarban" }, // from use
            { 257596, "KT_ONLYVALID" },
            { 257630, "cashis" },
            { 257646, "navusernev" },
            { 257670, "navjelszo" },
            { 257692, "navkulcs" },
            { 257712, "navcskulcs" },
            { 257736, "INBOUND" }, // from use
            { 257754, "Folyamat" }, // from use
            { 257774, "A NAV lekérdezés sikertelen!" }, // from use
            { 259792, "huf_penztar" },
            { 259846, "belf_forint_sz" }, // from use
            { 261366, "Times New Roman" }, // from use
            { 261400, "A4" }, // from use
            { 261408, "A4 Landscape" }, // from use
            { 261436, "Arial" }, // from use
            { 261450, "Courier New" }, // from use
            { 261476, "Tahoma" }, // from use
            { 261546, "\\report.xml" }, // from use
            { 261572, "document" }, // from use
            { 261592, "type" }, // from use
            { 261604, "pdfprint" }, // from use
            { 261624, "page" }, // from use
            { 261636, "pagenumb" }, // from use
            { 261656, "Print" }, // from use
            { 261670, ".xml" }, // from use
            { 261686, ".tmp" }, // from use
            { 261698, "[Bold]" }, // from use
            { 261714, "[Italic]" }, // from use
            { 261734, "[BoldItalic]" }, // from use
            { 261762, " {1250}" }, // from use
            { 261780, "default" }, // from use
            { 261798, " oldal" }, // from use
            { 261814, "line" }, // from use
            { 261826, "y" }, // from use
            { 261832, "w" }, // from use
            { 261838, "r" }, // from use
            { 261844, "1.0" }, // from use
            { 261854, "Adatállomány: " }, // from use
            { 261892, "Nyomtatás dátuma: " }, // from use
            { 261938, "Program: " }, // from use
            { 261960, "Cég:" }, // from use
            { 261972, "Felhasználó: " }, // from use
            { 262048, "Szűrési feltételek:" }, // from use
            { 262092, "Felhasználó:  " }, // from use
            { 262170, "Dátum: " }, // from use
            { 262208, "Cég: " }, // from use
            { 262222, "Folytatás a következő oldalon" }, // from use
            { 262284, "Lista vége" }, // from use
            { 262308, "Levél vége" }, // from use
            { 262332, "Arial" }, // from use
            { 262346, "Times New Roman" }, // from use
            { 262380, "Courier New" }, // from use
            { 262406, "Tahoma" }, // from use
            { 262422, "/document/page[@pagenumb='" }, // from use
            { 262478, "']" }, // from use
            { 262486, "text" }, // from use
            { 262498, "f" }, // from use
            { 262504, "h" }, // from use
            { 262510, "image" }, // from use
            { 262524, "fejléc kép" }, // from use
            { 262548, "lábléc kép" }, // from use
            { 263136, "&amp;" }, // from use
            { 263150, "&lt;" }, // from use
            { 263162, "&gt;" }, // from use
            { 263174, "&#39;" }, // from use
            { 263188, "&quot;" }, // from use
            { 263464, "kamatvevo" }, // from use
            { 264156, "Záró" }, // from use
            { 270150, "Kompenzálás" }, // from use
            { 273548, ".html" }, // from use
            { 275490, "{0:0}" }, // from use
            { 275534, "{0:N0}" },
            { 298766, "currencyNames" },
            { 298796, "GetCurrencyUnitsResult" },
            { 298844, "GetCurrentExchangeRatesResult" },
            { 298906, "GetDateIntervalResult" },
            { 298952, "startDate" },
            { 298974, "endDate" },
            { 299500, "A cégadatokban nincs érvényes HUF pénztár főkönyvi szám!" }, // from use
            { 332498, "#,0.00" }, // from use
            { 332514, "### ### ##0" }, // from use
            { 332540, "fordított volt" }, // afabais choice 1: the read side (konyveles/MainForm.cs)
            { 336048, "Xsl/navszla.xslt" }, // NAV invoice view (005_kontirdotnet/Xsl), 16 letters by spacing
            { 336084, "3.0" }, // navonlineszla.version (originalRequestVersion)
            { 336094, "Xsl/navszla30.xslt" }, // 18 letters by spacing
            { 336134, "A számla nem jeleníthető meg!" }, // from use
            { 336318, "Feldolgozás: {0} / {1}" }, // from use
            { 336366, "{0}. Cégadatok átvétele..." }, // from use
            { 336438, "{0}. Felbontás típusok átvétele..." }, // from use
            { 336514, "{0}. ÁFA típusok átvétele" }, // from use
            { 336570, "{0}. Partnerek átvétele..." }, // from use
            { 336634, "{0}. Számlatükör átvétele..." }, // from use
            { 336706, "{0}. Akk. pénztár/bank átvétele..." }, // from use
            { 336778, "{0}. Árfolyamok átvétele..." }, // from use
            { 336844, "{0}. Átvezetések átvétele..." }, // from use
            { 336912, "{0}. Bankok átvétele..." }, // from use
            { 336970, "{0}. Bizonylatok átvétele..." }, // from use
            { 337038, "{0}. Devizatípusok átvétele" }, // from use
            { 337100, "{0}. Kapcsolatok átvétele..." }, // from use
            { 337162, "{0}. Késedelmi kamatok átvétele..." }, // from use
            { 337242, "{0}. Kontírsávok átvétele..." }, // from use
            { 337306, "{0}. Felbontások átvétele..." }, // from use
            { 337374, "{0}. Eszközök átvétele..." }, // from use
            { 337436, "{0}. APEH adatok átvétele..." }, // from use
            { 337510, "{0}. Időszakok átvétele..." }, // from use
            { 338192, " összesen" }, // from use
        };

        public static string iAGT7PZUW(int id)
        {
            string s;
            return tabla.TryGetValue(id, out s) ? s : string.Empty;
        }
    }
}
