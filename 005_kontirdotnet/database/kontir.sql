-- DotNet Kontir: the database of one company (SQL Server 2012 or later).
-- Creating a company (nyitowindowscegyinyit: Cegdatabasenew) creates the empty database and runs this script in it;
-- Cegdatabaseupdate and DatabaseUpdate (at every login) run it again on an existing company database: a table that exists stays as it is, the functions and
-- procedures are made anew, the first user is added only to a database without users.
-- The build writes it beside the program as Accessdbs/kontir.xls, in the form strproc.File2Base64String(path, true) reads
-- (base64 of the UTF-16LE text); the script is split into batches at the GO lines.
-- The tables are the entity sets of the EF model kontirdataEntities (kontirdata.ssdl beside this file), column by column;
-- the functions and procedures are the model's function imports.

IF OBJECT_ID(N'dbo.afatip', N'U') IS NULL
CREATE TABLE dbo.afatip (
    afatipid int IDENTITY(1, 1) NOT NULL,
    afatipusid int NOT NULL,
    afa decimal(19, 6) NULL,
    afabiznev nvarchar(max) NULL,
    afatetnev nvarchar(max) NULL,
    ervkezd datetime2(7) NULL,
    hasznalt smallint NULL,
    modidate datetime2(7) NULL,
    CONSTRAINT PK_afatip PRIMARY KEY (afatipid)
);
GO
IF OBJECT_ID(N'dbo.afatipusok', N'U') IS NULL
CREATE TABLE dbo.afatipusok (
    afatipusid int IDENTITY(1, 1) NOT NULL,
    afatipus_nev nvarchar(max) NULL,
    hasznalt smallint NULL,
    CONSTRAINT PK_afatipusok PRIMARY KEY (afatipusid)
);
GO
IF OBJECT_ID(N'dbo.akkeszkoz', N'U') IS NULL
CREATE TABLE dbo.akkeszkoz (
    akkeszkozkod int NOT NULL,
    akkeszkozsorrend int NOT NULL,
    akkt smallint NULL,
    akkk smallint NULL,
    akkfkszt nvarchar(max) NULL,
    akkfkszk nvarchar(max) NULL,
    akkeszkmegj nvarchar(max) NULL,
    CONSTRAINT PK_akkeszkoz PRIMARY KEY (akkeszkozkod, akkeszkozsorrend)
);
GO
IF OBJECT_ID(N'dbo.akkpb', N'U') IS NULL
CREATE TABLE dbo.akkpb (
    idoszak_azonosito smallint NOT NULL,
    tipus smallint NOT NULL,
    akkpbid nvarchar(100) NOT NULL,
    akkfksz nvarchar(max) NULL,
    akkpbell nvarchar(max) NULL,
    akkpbafa nvarchar(max) NULL,
    akkpbmegj nvarchar(max) NULL,
    akkpbmegnevezes nvarchar(max) NULL,
    akkpbkjell nvarchar(max) NULL,
    gyujto_kod nvarchar(max) NULL,
    CONSTRAINT PK_akkpb PRIMARY KEY (idoszak_azonosito, tipus, akkpbid)
);
GO
IF OBJECT_ID(N'dbo.apeh_ael', N'U') IS NULL
CREATE TABLE dbo.apeh_ael (
    azon int IDENTITY(1, 1) NOT NULL,
    megnevezes nvarchar(max) NULL,
    gyujtokodok nvarchar(max) NULL,
    ertekesit smallint NULL,
    sorrend decimal(19, 6) NULL,
    sorfajta smallint NULL,
    afakulcsok nvarchar(max) NULL,
    nyomtip_azon nvarchar(max) NULL,
    nemkellafa nvarchar(max) NULL,
    CONSTRAINT PK_apeh_ael PRIMARY KEY (azon)
);
GO
IF OBJECT_ID(N'dbo.apeh_agy', N'U') IS NULL
CREATE TABLE dbo.apeh_agy (
    gyujto_kod nvarchar(100) NOT NULL,
    megnevezes nvarchar(max) NULL,
    CONSTRAINT PK_apeh_agy PRIMARY KEY (gyujto_kod)
);
GO
IF OBJECT_ID(N'dbo.apeh_ias', N'U') IS NULL
CREATE TABLE dbo.apeh_ias (
    kulcs int NOT NULL,
    hatarozat_szam nvarchar(max) NULL,
    hatarozat_datum datetime2(7) NULL,
    fizetendo_ado decimal(19, 6) NULL,
    bef_bizszam nvarchar(max) NULL,
    megfiz_dat datetime2(7) NULL,
    fizetett_ado decimal(19, 6) NULL,
    CONSTRAINT PK_apeh_ias PRIMARY KEY (kulcs)
);
GO
IF OBJECT_ID(N'dbo.apeh_iasr', N'U') IS NULL
CREATE TABLE dbo.apeh_iasr (
    kulcs int NOT NULL,
    hatarozat_szam nvarchar(max) NULL,
    hatarozat_datum datetime2(7) NULL,
    fizetendo_ado decimal(19, 6) NULL,
    bef_bizszam nvarchar(max) NULL,
    megfiz_dat datetime2(7) NULL,
    fizetett_ado decimal(19, 6) NULL,
    CONSTRAINT PK_apeh_iasr PRIMARY KEY (kulcs)
);
GO
IF OBJECT_ID(N'dbo.apeh_nyo', N'U') IS NULL
CREATE TABLE dbo.apeh_nyo (
    nyomtip_azon nvarchar(100) NOT NULL,
    kod nvarchar(100) NOT NULL,
    lap nvarchar(max) NULL,
    sor smallint NULL,
    oszlop smallint NULL,
    adattip nvarchar(max) NULL,
    adoazon nvarchar(max) NULL,
    eazon nvarchar(max) NULL,
    max_hossz smallint NULL,
    dinamikus smallint NULL,
    keplet nvarchar(max) NULL,
    kellnullas smallint NULL,
    feltetel nvarchar(max) NULL,
    tol nvarchar(max) NULL,
    ig nvarchar(max) NULL,
    nemhaszn1 smallint NULL,
    nemhaszn2 smallint NULL,
    nemhaszn3 smallint NULL,
    nemhaszn4 smallint NULL,
    nemhaszn5 smallint NULL,
    nemhaszn6 smallint NULL,
    CONSTRAINT PK_apeh_nyo PRIMARY KEY (nyomtip_azon, kod)
);
GO
IF OBJECT_ID(N'dbo.apeh_nyt', N'U') IS NULL
CREATE TABLE dbo.apeh_nyt (
    nyomtip_azon nvarchar(100) NOT NULL,
    megnev nvarchar(max) NULL,
    hasznalt smallint NULL,
    nyomtip_friss datetime2(7) NULL,
    tablazat smallint NULL,
    CONSTRAINT PK_apeh_nyt PRIMARY KEY (nyomtip_azon)
);
GO
IF OBJECT_ID(N'dbo.arfolyam', N'U') IS NULL
CREATE TABLE dbo.arfolyam (
    bankid int NOT NULL,
    devrovnev nvarchar(100) NOT NULL,
    devdat datetime2(7) NOT NULL,
    devertv decimal(19, 6) NOT NULL,
    devertk decimal(19, 6) NOT NULL,
    deverte decimal(19, 6) NOT NULL,
    deverteurv decimal(19, 6) NOT NULL,
    deverteurk decimal(19, 6) NOT NULL,
    deverteure decimal(19, 6) NOT NULL,
    CONSTRAINT PK_arfolyam PRIMARY KEY (bankid, devrovnev, devdat)
);
GO
IF OBJECT_ID(N'dbo.atvezetes', N'U') IS NULL
CREATE TABLE dbo.atvezetes (
    idoszak_azonosito smallint NOT NULL,
    at01 nvarchar(100) NOT NULL,
    at02 nvarchar(100) NOT NULL,
    at03 nvarchar(max) NULL,
    megn nvarchar(max) NULL,
    CONSTRAINT PK_atvezetes PRIMARY KEY (idoszak_azonosito, at01, at02)
);
GO
IF OBJECT_ID(N'dbo.bank', N'U') IS NULL
CREATE TABLE dbo.bank (
    bankid int IDENTITY(1, 1) NOT NULL,
    rnev nvarchar(max) NULL,
    banknev nvarchar(max) NULL,
    hasznalt smallint NULL,
    CONSTRAINT PK_bank PRIMARY KEY (bankid)
);
GO
-- bank 1 is the MNB: the rates page (arfolyamok) shows its rate download for bankid 1, which writes the rates under bankid 1,
-- and a booking row takes the period's KT_DEFBANKID (1) as its bank, which EgySorCheck looks up; used, so the page does not delete it.
IF NOT EXISTS (SELECT 1 FROM dbo.bank)
    INSERT INTO dbo.bank (rnev, banknev, hasznalt) VALUES (N'MNB', N'Magyar Nemzeti Bank', 1);
GO
IF OBJECT_ID(N'dbo.bizonylat', N'U') IS NULL
CREATE TABLE dbo.bizonylat (
    bizonylatid int IDENTITY(1, 1) NOT NULL,
    kruserid int NOT NULL,
    bizonylat_egyedi_azonosito nvarchar(max) NULL,
    bizonylat_szama nvarchar(max) NULL,
    bizonylat_datuma datetime2(7) NULL,
    teljesites_datuma datetime2(7) NULL,
    esedekesseg_kelte datetime2(7) NULL,
    bizonylat_netto decimal(19, 6) NULL,
    bizonylat_brutto decimal(19, 6) NULL,
    partnerid int NULL,
    deviza_netto decimal(19, 6) NULL,
    deviza_brutto decimal(19, 6) NULL,
    vege_k smallint NULL,
    vege_p smallint NULL,
    vege_e smallint NULL,
    rogzdat datetime2(7) NULL,
    biztip smallint NULL,
    sorszam nvarchar(max) NULL,
    devrovnev nvarchar(max) NULL,
    CONSTRAINT PK_bizonylat PRIMARY KEY (bizonylatid)
);
GO
IF OBJECT_ID(N'dbo.cimlet', N'U') IS NULL
CREATE TABLE dbo.cimlet (
    devrovnev nvarchar(100) NOT NULL,
    certek decimal(19, 6) NOT NULL,
    cnev nvarchar(max) NULL,
    ervkezd datetime2(7) NULL,
    ervveg datetime2(7) NULL,
    CONSTRAINT PK_cimlet PRIMARY KEY (devrovnev, certek)
);
GO
IF OBJECT_ID(N'dbo.devizatip', N'U') IS NULL
CREATE TABLE dbo.devizatip (
    devrovnev nvarchar(100) NOT NULL,
    devnev nvarchar(max) NULL,
    hasznalt smallint NULL,
    CONSTRAINT PK_devizatip PRIMARY KEY (devrovnev)
);
GO
IF OBJECT_ID(N'dbo.dockat', N'U') IS NULL
CREATE TABLE dbo.dockat (
    kategoriaid int NOT NULL,
    dokid int NOT NULL,
    CONSTRAINT PK_dockat PRIMARY KEY (kategoriaid, dokid)
);
GO
IF OBJECT_ID(N'dbo.dokumentumok', N'U') IS NULL
CREATE TABLE dbo.dokumentumok (
    dokid int IDENTITY(1, 1) NOT NULL,
    ev smallint NULL,
    biztipid int NULL,
    bszam int NULL,
    partnerid int NOT NULL,
    doknev nvarchar(max) NULL,
    dokmegjegyzes nvarchar(max) NULL,
    dokguid uniqueidentifier NULL,
    CONSTRAINT PK_dokumentumok PRIMARY KEY (dokid)
);
GO
IF OBJECT_ID(N'dbo.eszkoz', N'U') IS NULL
CREATE TABLE dbo.eszkoz (
    eszkkod nvarchar(100) NOT NULL,
    eszkleltariszam nvarchar(max) NULL,
    eszknev nvarchar(max) NULL,
    eszkecsmod smallint NOT NULL,
    eszkecsszt decimal(19, 6) NULL,
    eszkecsat decimal(19, 6) NULL,
    eszkmaradvany decimal(19, 6) NULL,
    eszkmaxbrutto decimal(19, 6) NULL,
    eszkszulo nvarchar(max) NULL,
    eszkbeszerzes datetime2(7) NULL,
    eszkuzembe datetime2(7) NOT NULL,
    eszkecskezd datetime2(7) NOT NULL,
    eszkidokerlkedv datetime2(7) NULL,
    eszkokmany nvarchar(max) NULL,
    eszkvamtarifa nvarchar(max) NULL,
    eszkbeszmod nvarchar(max) NULL,
    eszkbeszrelacio nvarchar(max) NULL,
    eszkszallpartner int NULL,
    eszkbizszam nvarchar(max) NULL,
    eszkfizmod smallint NULL,
    eszkgyariszam nvarchar(max) NULL,
    eszknyitobrutto decimal(19, 6) NULL,
    eszknyitoecsszt decimal(19, 6) NULL,
    eszknyitoecsat decimal(19, 6) NULL,
    eszkfoksz nvarchar(max) NULL,
    eszkecs nvarchar(max) NULL,
    eszkecsfkolt nvarchar(max) NULL,
    eszktecsf nvarchar(max) NULL,
    eszktecsfkolt nvarchar(max) NULL,
    eszkfejltartakek decimal(19, 6) NULL,
    eszkmszam int NULL,
    eszkkh int NULL,
    eszkkv int NULL,
    eszkallapot smallint NULL,
    hasznalt smallint NULL,
    CONSTRAINT PK_eszkoz PRIMARY KEY (eszkkod)
);
GO
IF OBJECT_ID(N'dbo.fafaadatok', N'U') IS NULL
CREATE TABLE dbo.fafaadatok (
    fafaadatokid int IDENTITY(1, 1) NOT NULL,
    kulcs int NOT NULL,
    vtsz nvarchar(max) NULL,
    mennyiseg decimal(19, 6) NULL,
    osszeg decimal(19, 6) NULL,
    CONSTRAINT PK_fafaadatok PRIMARY KEY (fafaadatokid)
);
GO
IF OBJECT_ID(N'dbo.fafaadatokr', N'U') IS NULL
CREATE TABLE dbo.fafaadatokr (
    fafaadatokid int IDENTITY(1, 1) NOT NULL,
    kulcs int NOT NULL,
    vtsz nvarchar(max) NULL,
    mennyiseg decimal(19, 6) NULL,
    osszeg decimal(19, 6) NULL,
    CONSTRAINT PK_fafaadatokr PRIMARY KEY (fafaadatokid)
);
GO
IF OBJECT_ID(N'dbo.fafavamtarifa', N'U') IS NULL
CREATE TABLE dbo.fafavamtarifa (
    vtsz nvarchar(100) NOT NULL,
    cikknev nvarchar(max) NULL,
    tipus smallint NULL,
    cikklabel nvarchar(max) NULL,
    CONSTRAINT PK_fafavamtarifa PRIMARY KEY (vtsz)
);
GO
IF OBJECT_ID(N'dbo.felbontas_kont', N'U') IS NULL
CREATE TABLE dbo.felbontas_kont (
    f_id int IDENTITY(1, 1) NOT NULL,
    kulcs int NOT NULL,
    kh_kod int NULL,
    kv_kod int NULL,
    m01 int NULL,
    f_szazalek decimal(19, 6) NULL,
    f_ertek decimal(19, 6) NULL,
    bizonylatid int NULL,
    f_ertekvaluta decimal(19, 6) NULL,
    CONSTRAINT PK_felbontas_kont PRIMARY KEY (f_id)
);
GO
IF OBJECT_ID(N'dbo.felbontashp', N'U') IS NULL
CREATE TABLE dbo.felbontashp (
    f_id int IDENTITY(1, 1) NOT NULL,
    kulcs int NOT NULL,
    kh_kod int NULL,
    kv_kod int NULL,
    m01 int NULL,
    f_szazalek decimal(19, 6) NULL,
    f_ertek decimal(19, 6) NULL,
    bizonylatid int NULL,
    f_ertekvaluta decimal(19, 6) NULL,
    CONSTRAINT PK_felbontashp PRIMARY KEY (f_id)
);
GO
IF OBJECT_ID(N'dbo.felbonttipkhp', N'U') IS NULL
CREATE TABLE dbo.felbonttipkhp (
    felbonttipid int IDENTITY(1, 1) NOT NULL,
    fbonttip smallint NOT NULL,
    fbontnev nvarchar(max) NULL,
    fbontleiras nvarchar(max) NULL,
    felbaktiv smallint NULL,
    CONSTRAINT PK_felbonttipkhp PRIMARY KEY (felbonttipid)
);
GO
IF OBJECT_ID(N'dbo.fizfelsz', N'U') IS NULL
CREATE TABLE dbo.fizfelsz (
    fizfelszid int IDENTITY(1, 1) NOT NULL,
    ev smallint NOT NULL,
    biztipid int NOT NULL,
    bszam int NOT NULL,
    fizfelsz_dat datetime2(7) NOT NULL,
    CONSTRAINT PK_fizfelsz PRIMARY KEY (fizfelszid)
);
GO
IF OBJECT_ID(N'dbo.hppenztar', N'U') IS NULL
CREATE TABLE dbo.hppenztar (
    hppenztarid int IDENTITY(1, 1) NOT NULL,
    devrovnev nvarchar(max) NULL,
    penztarnev nvarchar(max) NULL,
    telephelycim nvarchar(max) NULL,
    betujel nvarchar(max) NULL,
    szamlaszam nvarchar(max) NULL,
    hasznalt_penztar smallint NULL,
    CONSTRAINT PK_hppenztar PRIMARY KEY (hppenztarid)
);
GO
IF OBJECT_ID(N'dbo.idoszak', N'U') IS NULL
CREATE TABLE dbo.idoszak (
    idoszak_azonosito smallint IDENTITY(1, 1) NOT NULL,
    idoszak_nev nvarchar(max) NULL,
    idoszak_kezdete datetime2(7) NULL,
    idoszak_vege datetime2(7) NULL,
    hpparam nvarchar(max) NULL,
    hasznalt smallint NULL,
    CONSTRAINT PK_idoszak PRIMARY KEY (idoszak_azonosito)
);
GO
IF OBJECT_ID(N'dbo.kapr', N'U') IS NULL
CREATE TABLE dbo.kapr (
    idoszak_azonosito smallint NOT NULL,
    tip smallint NOT NULL,
    tkey int NOT NULL,
    megn nvarchar(max) NULL,
    fszam nvarchar(max) NULL,
    CONSTRAINT PK_kapr PRIMARY KEY (idoszak_azonosito, tip, tkey)
);
GO
IF OBJECT_ID(N'dbo.kategoria', N'U') IS NULL
CREATE TABLE dbo.kategoria (
    kategoriaid int IDENTITY(1, 1) NOT NULL,
    kategorianev nvarchar(max) NULL,
    kategoria_szulo int NULL,
    kattip smallint NULL,
    CONSTRAINT PK_kategoria PRIMARY KEY (kategoriaid)
);
GO
IF OBJECT_ID(N'dbo.kexfej', N'U') IS NULL
CREATE TABLE dbo.kexfej (
    kexfejid int IDENTITY(1, 1) NOT NULL,
    kexfejkod nvarchar(max) NULL,
    megnevezes nvarchar(max) NULL,
    exc_sablonnev nvarchar(max) NULL,
    exc_ev smallint NULL,
    exc_verzio datetime2(7) NULL,
    CONSTRAINT PK_kexfej PRIMARY KEY (kexfejid)
);
GO
IF OBJECT_ID(N'dbo.kexsor', N'U') IS NULL
CREATE TABLE dbo.kexsor (
    range_id int IDENTITY(1, 1) NOT NULL,
    kexfejid int NOT NULL,
    munkafuzet_id smallint NOT NULL,
    range_name nvarchar(max) NULL,
    range_col1 nvarchar(max) NULL,
    range_row1 int NULL,
    range_col2 nvarchar(max) NULL,
    range_row2 int NULL,
    range_type smallint NULL,
    range_din smallint NULL,
    range_keplet nvarchar(max) NULL,
    CONSTRAINT PK_kexsor PRIMARY KEY (range_id)
);
GO
IF OBJECT_ID(N'dbo.kiv_kv_kh', N'U') IS NULL
CREATE TABLE dbo.kiv_kv_kh (
    listakod int NOT NULL,
    kruserid int NOT NULL,
    fbonttip smallint NOT NULL,
    felbonttipid int NOT NULL,
    CONSTRAINT PK_kiv_kv_kh PRIMARY KEY (listakod, kruserid, fbonttip, felbonttipid)
);
GO
IF OBJECT_ID(N'dbo.kiveszkoz', N'U') IS NULL
CREATE TABLE dbo.kiveszkoz (
    listakod int NOT NULL,
    kruserid int NOT NULL,
    eszkkod nvarchar(100) NOT NULL,
    CONSTRAINT PK_kiveszkoz PRIMARY KEY (listakod, kruserid, eszkkod)
);
GO
IF OBJECT_ID(N'dbo.kivpartner', N'U') IS NULL
CREATE TABLE dbo.kivpartner (
    listakod int NOT NULL,
    kruserid int NOT NULL,
    partnerid int NOT NULL,
    CONSTRAINT PK_kivpartner PRIMARY KEY (listakod, kruserid, partnerid)
);
GO
IF OBJECT_ID(N'dbo.kkamat', N'U') IS NULL
CREATE TABLE dbo.kkamat (
    ervkezd datetime2(7) NOT NULL,
    keskamat decimal(19, 6) NULL,
    CONSTRAINT PK_kkamat PRIMARY KEY (ervkezd)
);
GO
IF OBJECT_ID(N'dbo.kontirsavn', N'U') IS NULL
CREATE TABLE dbo.kontirsavn (
    bizonylatid int NOT NULL,
    CONSTRAINT PK_kontirsavn PRIMARY KEY (bizonylatid)
);
GO
IF OBJECT_ID(N'dbo.krceg', N'U') IS NULL
CREATE TABLE dbo.krceg (
    cegnev nvarchar(100) NOT NULL,
    profile nvarchar(max) NULL,
    regiszt nvarchar(max) NULL,
    CONSTRAINT PK_krceg PRIMARY KEY (cegnev)
);
GO
IF OBJECT_ID(N'dbo.krgrjog', N'U') IS NULL
CREATE TABLE dbo.krgrjog (
    krusergroupid int NOT NULL,
    jog smallint NOT NULL,
    CONSTRAINT PK_krgrjog PRIMARY KEY (krusergroupid, jog)
);
GO
IF OBJECT_ID(N'dbo.kruser', N'U') IS NULL
CREATE TABLE dbo.kruser (
    kruserid int IDENTITY(1, 1) NOT NULL,
    krusergroupid int NOT NULL,
    krusernev nvarchar(max) NULL,
    userprofile nvarchar(max) NULL,
    accnev nvarchar(max) NULL,
    jelszo nvarchar(max) NULL,
    ervveg datetime2(7) NULL,
    biztszint smallint NULL,
    email nvarchar(max) NULL,
    mobilszam nvarchar(max) NULL,
    biztkod nvarchar(max) NULL,
    generalva datetime2(7) NULL,
    CONSTRAINT PK_kruser PRIMARY KEY (kruserid)
);
GO
IF OBJECT_ID(N'dbo.krusergroup', N'U') IS NULL
CREATE TABLE dbo.krusergroup (
    krusergroupid int IDENTITY(1, 1) NOT NULL,
    ugnev nvarchar(max) NULL,
    ugprofile nvarchar(max) NULL,
    ervveg datetime2(7) NULL,
    CONSTRAINT PK_krusergroup PRIMARY KEY (krusergroupid)
);
GO
IF OBJECT_ID(N'dbo.kruserjog', N'U') IS NULL
CREATE TABLE dbo.kruserjog (
    kruserid int NOT NULL,
    jog smallint NOT NULL,
    ervkezd datetime2(7) NOT NULL,
    ervveg datetime2(7) NULL,
    CONSTRAINT PK_kruserjog PRIMARY KEY (kruserid, jog, ervkezd)
);
GO
IF OBJECT_ID(N'dbo.listaparam', N'U') IS NULL
CREATE TABLE dbo.listaparam (
    listakod int NOT NULL,
    kruserid int NOT NULL,
    param nvarchar(max) NULL,
    CONSTRAINT PK_listaparam PRIMARY KEY (listakod, kruserid)
);
GO
IF OBJECT_ID(N'dbo.navfolyo', N'U') IS NULL
CREATE TABLE dbo.navfolyo (
    navfolyoid int IDENTITY(1, 1) NOT NULL,
    nev nvarchar(max) NULL,
    tipus smallint NULL,
    verzio smallint NULL,
    xmladat nvarchar(max) NULL,
    CONSTRAINT PK_navfolyo PRIMARY KEY (navfolyoid)
);
GO
IF OBJECT_ID(N'dbo.nyitohp', N'U') IS NULL
CREATE TABLE dbo.nyitohp (
    idoszak_azonosito smallint NOT NULL,
    hppenztarid int NOT NULL,
    nyito_ertek decimal(19, 6) NULL,
    CONSTRAINT PK_nyitohp PRIMARY KEY (idoszak_azonosito, hppenztarid)
);
GO
IF OBJECT_ID(N'dbo.partnerkulsoid', N'U') IS NULL
CREATE TABLE dbo.partnerkulsoid (
    partnerid int NOT NULL,
    kulsoid nvarchar(100) NOT NULL,
    szemely nvarchar(max) NULL,
    telfonszam nvarchar(max) NULL,
    faxszam nvarchar(max) NULL,
    email nvarchar(max) NULL,
    CONSTRAINT PK_partnerkulsoid PRIMARY KEY (partnerid, kulsoid)
);
GO
IF OBJECT_ID(N'dbo.pcsop', N'U') IS NULL
CREATE TABLE dbo.pcsop (
    partnerid int NOT NULL,
    pcstipid int NOT NULL,
    prim smallint NULL,
    CONSTRAINT PK_pcsop PRIMARY KEY (partnerid, pcstipid)
);
GO
IF OBJECT_ID(N'dbo.pcsoptip', N'U') IS NULL
CREATE TABLE dbo.pcsoptip (
    pcstipid int IDENTITY(1, 1) NOT NULL,
    pcsnev nvarchar(max) NULL,
    engi smallint NULL,
    engforg smallint NULL,
    engpartner smallint NULL,
    engtermek smallint NULL,
    CONSTRAINT PK_pcsoptip PRIMARY KEY (pcstipid)
);
GO
IF OBJECT_ID(N'dbo.penztartetel', N'U') IS NULL
CREATE TABLE dbo.penztartetel (
    bizonylatid int NOT NULL,
    CONSTRAINT PK_penztartetel PRIMARY KEY (bizonylatid)
);
GO
IF OBJECT_ID(N'dbo.pkontakt', N'U') IS NULL
CREATE TABLE dbo.pkontakt (
    partnerid int NOT NULL,
    tipus smallint NULL,
    CONSTRAINT PK_pkontakt PRIMARY KEY (partnerid)
);
GO
IF OBJECT_ID(N'dbo.szamlatukor', N'U') IS NULL
CREATE TABLE dbo.szamlatukor (
    idoszak_azonosito smallint NOT NULL,
    f01 nvarchar(100) NOT NULL,
    f00 nvarchar(max) NULL,
    f02 nvarchar(max) NULL,
    idegen nvarchar(max) NULL,
    egyenleg smallint NULL,
    hasznalt smallint NULL,
    CONSTRAINT PK_szamlatukor PRIMARY KEY (idoszak_azonosito, f01)
);
GO
IF OBJECT_ID(N'dbo.szamlatukornaplo', N'U') IS NULL
CREATE TABLE dbo.szamlatukornaplo (
    idoszak_azonosito smallint NOT NULL,
    fokszam nvarchar(100) NOT NULL,
    oszlopnev nvarchar(100) NOT NULL,
    idegen nvarchar(max) NULL,
    konyvelheto smallint NOT NULL,
    tartorkov smallint NOT NULL,
    afaoszlop smallint NOT NULL,
    afatipid int NOT NULL,
    afalehete smallint NOT NULL,
    afafokszam nvarchar(max) NULL,
    hasznalt smallint NOT NULL,
    CONSTRAINT PK_szamlatukornaplo PRIMARY KEY (idoszak_azonosito, fokszam, oszlopnev)
);
GO
IF OBJECT_ID(N'dbo.szjatabla', N'U') IS NULL
CREATE TABLE dbo.szjatabla (
    szjatablaid int IDENTITY(1, 1) NOT NULL,
    evkezd datetime2(7) NOT NULL,
    ervveg datetime2(7) NOT NULL,
    ossztol decimal(19, 6) NOT NULL,
    osszig decimal(19, 6) NOT NULL,
    szazalek decimal(19, 6) NOT NULL,
    szjaossz decimal(19, 6) NOT NULL,
    CONSTRAINT PK_szjatabla PRIMARY KEY (szjatablaid)
);
GO
IF OBJECT_ID(N'dbo.telephely', N'U') IS NULL
CREATE TABLE dbo.telephely (
    telephelyid int IDENTITY(1, 1) NOT NULL,
    partnerid int NOT NULL,
    orszag nvarchar(max) NULL,
    telepules nvarchar(max) NULL,
    irsz nvarchar(max) NULL,
    utca nvarchar(max) NULL,
    ugyintezo nvarchar(max) NULL,
    telefon nvarchar(max) NULL,
    fax nvarchar(max) NULL,
    email nvarchar(max) NULL,
    kozterjell nvarchar(max) NULL,
    hazszam nvarchar(max) NULL,
    epulet nvarchar(max) NULL,
    lepcsohaz nvarchar(max) NULL,
    emelet nvarchar(max) NULL,
    ajto nvarchar(max) NULL,
    CONSTRAINT PK_telephely PRIMARY KEY (telephelyid)
);
GO
IF OBJECT_ID(N'dbo.apeh_apv', N'U') IS NULL
CREATE TABLE dbo.apeh_apv (
    valt_nev nvarchar(100) NOT NULL,
    valt_label nvarchar(max) NULL,
    valt_hint nvarchar(max) NULL,
    valt_tipus nvarchar(max) NULL,
    valt_hossz int NULL,
    valt_formatum nvarchar(max) NULL,
    valt_mezobol smallint NULL,
    valt_tabla nvarchar(max) NULL,
    valt_mezo nvarchar(max) NULL,
    valt_sorrend int NULL,
    CONSTRAINT PK_apeh_apv PRIMARY KEY (valt_nev)
);
GO
IF OBJECT_ID(N'dbo.partner', N'U') IS NULL
CREATE TABLE dbo.partner (
    partnerid int IDENTITY(1, 1) NOT NULL,
    pidregi int NULL,
    nev1 nvarchar(max) NULL,
    nev2 nvarchar(max) NULL,
    orszag nvarchar(max) NULL,
    irsz nvarchar(max) NULL,
    telepules nvarchar(max) NULL,
    utca nvarchar(max) NULL,
    megjegyzes nvarchar(max) NULL,
    vevofszam nvarchar(max) NULL,
    szallitofszam nvarchar(max) NULL,
    engtermek smallint NULL,
    engforg smallint NULL,
    engpartcsoport smallint NULL,
    megjelenik smallint NULL,
    fizmodtip smallint NULL,
    csodjelzo smallint NULL,
    csjelzoindok nvarchar(max) NULL,
    ugyintezo nvarchar(max) NULL,
    telefon nvarchar(max) NULL,
    fax nvarchar(max) NULL,
    email nvarchar(max) NULL,
    adoszam nvarchar(max) NULL,
    euadoszam nvarchar(max) NULL,
    bankszam nvarchar(max) NULL,
    artipid smallint NULL,
    atutalasnap smallint NULL,
    modidate datetime2(7) NULL,
    kruserid int NULL,
    hasznalt smallint NULL,
    kulsoid nvarchar(max) NULL,
    kozterjell nvarchar(max) NULL,
    hazszam nvarchar(max) NULL,
    epulet nvarchar(max) NULL,
    lepcsohaz nvarchar(max) NULL,
    emelet nvarchar(max) NULL,
    ajto nvarchar(max) NULL,
    engi decimal(19, 6) NULL,
    jovengszam nvarchar(max) NULL,
    mukengszam nvarchar(max) NULL,
    idegenid nvarchar(max) NULL,
    param nvarchar(max) NULL,
    csopadoszam nvarchar(max) NULL,
    CONSTRAINT PK_partner PRIMARY KEY (partnerid)
);
GO
-- The first partner (partnerid 1) of a new company: the partner page offers the xlsx partner import while exactly one partner
-- is listed, and the import leaves partner 1 as it is; used (hasznalt 1), so the page does not delete it.
IF NOT EXISTS (SELECT 1 FROM dbo.partner)
    INSERT INTO dbo.partner (nev1, engtermek, engforg, engpartcsoport, megjelenik, fizmodtip, csodjelzo, artipid, atutalasnap, hasznalt, engi, pidregi)
    VALUES (N'Egyéb partner', 1, 1, 1, 1, 0, 0, 0, 0, 1, 0, 0);
GO
IF OBJECT_ID(N'dbo.imbevallas', N'U') IS NULL
CREATE TABLE dbo.imbevallas (
    bevallid int IDENTITY(1, 1) NOT NULL,
    bevallas nvarchar(max) NULL,
    bevsrsz smallint NOT NULL,
    bevmegn nvarchar(max) NULL,
    sorazonosito nvarchar(max) NULL,
    oszlopazonosito smallint NOT NULL,
    CONSTRAINT PK_imbevallas PRIMARY KEY (bevallid)
);
GO
IF OBJECT_ID(N'dbo.imkepletek', N'U') IS NULL
CREATE TABLE dbo.imkepletek (
    kepletid int IDENTITY(1, 1) NOT NULL,
    sorazonosito nvarchar(max) NULL,
    oszlopazonosito smallint NOT NULL,
    oszlopszam smallint NOT NULL,
    keplettip smallint NULL,
    focsoport smallint NULL,
    keplet nvarchar(max) NULL,
    CONSTRAINT PK_imkepletek PRIMARY KEY (kepletid)
);
GO
IF OBJECT_ID(N'dbo.imkombinacio', N'U') IS NULL
CREATE TABLE dbo.imkombinacio (
    kombinaciokod nvarchar(100) NOT NULL,
    immerleg nvarchar(max) NULL,
    imeredmeny nvarchar(max) NULL,
    imkezdo datetime2(7) NULL,
    imzaro datetime2(7) NULL,
    imjogszabaly nvarchar(max) NULL,
    imvalltip nvarchar(max) NULL,
    imtipus nvarchar(max) NULL,
    immerlegtag nvarchar(max) NULL,
    immerlegvalt nvarchar(max) NULL,
    imeredmtag nvarchar(max) NULL,
    imeredmvalt nvarchar(max) NULL,
    immerlegoszlop smallint NULL,
    imeredmoszlop smallint NULL,
    imverzio datetime2(7) NOT NULL,
    CONSTRAINT PK_imkombinacio PRIMARY KEY (kombinaciokod)
);
GO
IF OBJECT_ID(N'dbo.imelemek', N'U') IS NULL
CREATE TABLE dbo.imelemek (
    elem_nev nvarchar(100) NOT NULL,
    elem_label nvarchar(max) NULL,
    elem_hint nvarchar(max) NULL,
    elem_tipus nvarchar(max) NULL,
    elem_hossz int NULL,
    elem_formatum nvarchar(max) NULL,
    elem_mezobol smallint NULL,
    elem_tabla nvarchar(max) NULL,
    elem_mezo nvarchar(max) NULL,
    elem_sorrend int NOT NULL,
    elem_ervenyes datetime2(7) NULL,
    elem_verzio datetime2(7) NOT NULL,
    elem_value nvarchar(max) NULL,
    elem_sorazonosito nvarchar(max) NULL,
    elem_kiir_nullas2jegy nvarchar(max) NULL,
    elem_kiir_senullas2jegy nvarchar(max) NULL,
    CONSTRAINT PK_imelemek PRIMARY KEY (elem_nev)
);
GO
IF OBJECT_ID(N'dbo.imelemertekek', N'U') IS NULL
CREATE TABLE dbo.imelemertekek (
    sorazonosito nvarchar(100) NOT NULL,
    idoszak smallint NOT NULL,
    ossz1 decimal(19, 6) NULL,
    CONSTRAINT PK_imelemertekek PRIMARY KEY (sorazonosito, idoszak)
);
GO
IF OBJECT_ID(N'dbo.kontirsav', N'U') IS NULL
CREATE TABLE dbo.kontirsav (
    idoszak_azonosito smallint NOT NULL,
    kulcs int IDENTITY(1, 1) NOT NULL,
    konyvtip smallint NULL,
    fiokkod smallint NULL,
    programkod smallint NULL,
    sorazonosito int NULL,
    s05 datetime2(7) NULL,
    s20 nvarchar(max) NULL,
    s25 nvarchar(max) NULL,
    s27 nvarchar(max) NULL,
    s30 nvarchar(max) NULL,
    s35 nvarchar(max) NULL,
    s40 nvarchar(max) NULL,
    s45 nvarchar(max) NULL,
    s50 nvarchar(max) NULL,
    s55 decimal(19, 6) NULL,
    s60 decimal(19, 6) NULL,
    s65 decimal(19, 6) NULL,
    s70 decimal(19, 6) NULL,
    partnerid int NULL,
    s85 datetime2(7) NULL,
    s90 nvarchar(max) NULL,
    s95 nvarchar(max) NULL,
    devertek decimal(19, 6) NULL,
    devafa decimal(19, 6) NULL,
    devnetto decimal(19, 6) NULL,
    kerekit decimal(19, 6) NULL,
    afadat datetime2(7) NULL,
    arfolyam decimal(19, 6) NULL,
    devarf nvarchar(max) NULL,
    fdat datetime2(7) NULL,
    pbiz nvarchar(max) NULL,
    afabais nvarchar(max) NULL,
    hivjell nvarchar(max) NULL,
    valos smallint NULL,
    kruserid int NULL,
    sorszam nvarchar(max) NULL,
    kipontoz smallint NULL,
    bizonylatid int NOT NULL,
    vegleges smallint NULL,
    rogzdat datetime2(7) NULL,
    bankid int NULL,
    devrovnev nvarchar(max) NULL,
    afatipid int NULL,
    afagyujt nvarchar(max) NULL,
    kereszt decimal(19, 6) NOT NULL,
    CONSTRAINT PK_kontirsav PRIMARY KEY (kulcs)
);
GO
IF OBJECT_ID(N'dbo.kontirsavr', N'U') IS NULL
CREATE TABLE dbo.kontirsavr (
    idoszak_azonosito smallint NOT NULL,
    kulcs int IDENTITY(1, 1) NOT NULL,
    konyvtip smallint NULL,
    fiokkod smallint NULL,
    programkod smallint NULL,
    sorazonosito int NULL,
    s05 datetime2(7) NULL,
    s20 nvarchar(max) NULL,
    s25 nvarchar(max) NULL,
    s27 nvarchar(max) NULL,
    s30 nvarchar(max) NULL,
    s35 nvarchar(max) NULL,
    s40 nvarchar(max) NULL,
    s45 nvarchar(max) NULL,
    s50 nvarchar(max) NULL,
    s55 decimal(19, 6) NULL,
    afatipid int NULL,
    s60 decimal(19, 6) NULL,
    s65 decimal(19, 6) NULL,
    s70 decimal(19, 6) NULL,
    partnerid int NULL,
    s85 datetime2(7) NULL,
    s90 nvarchar(max) NULL,
    s95 nvarchar(max) NULL,
    devertek decimal(19, 6) NULL,
    devafa decimal(19, 6) NULL,
    devnetto decimal(19, 6) NULL,
    devrovnev nvarchar(max) NULL,
    kerekit decimal(19, 6) NULL,
    afadat datetime2(7) NULL,
    arfolyam decimal(19, 6) NULL,
    devarf nvarchar(max) NULL,
    bankid int NULL,
    fdat datetime2(7) NULL,
    pbiz nvarchar(max) NULL,
    afabais nvarchar(max) NULL,
    hivjell nvarchar(max) NULL,
    valos smallint NULL,
    kruserid int NULL,
    sorszam nvarchar(max) NULL,
    kipontoz smallint NULL,
    bizonylatid int NOT NULL,
    vegleges smallint NULL,
    rogzdat datetime2(7) NULL,
    afagyujt nvarchar(max) NULL,
    kereszt decimal(19, 6) NOT NULL,
    CONSTRAINT PK_kontirsavr PRIMARY KEY (kulcs)
);
GO
-- delnaplo: the deleted kontirsav rows, column by column, with the time of deletion (deldat), which the Archív's deletion log
-- (delnaplo window, Torlesinaplo) lists; the trigger kontirsav_torles writes it wherever kontirsav rows are deleted.
IF OBJECT_ID(N'dbo.delnaplo', N'U') IS NULL
CREATE TABLE dbo.delnaplo (
    idoszak_azonosito smallint NOT NULL,
    kulcs int NOT NULL,
    konyvtip smallint NULL,
    fiokkod smallint NULL,
    programkod smallint NULL,
    sorazonosito int NULL,
    s05 datetime2(7) NULL,
    s20 nvarchar(max) NULL,
    s25 nvarchar(max) NULL,
    s27 nvarchar(max) NULL,
    s30 nvarchar(max) NULL,
    s35 nvarchar(max) NULL,
    s40 nvarchar(max) NULL,
    s45 nvarchar(max) NULL,
    s50 nvarchar(max) NULL,
    s55 decimal(19, 6) NULL,
    s60 decimal(19, 6) NULL,
    s65 decimal(19, 6) NULL,
    s70 decimal(19, 6) NULL,
    partnerid int NULL,
    s85 datetime2(7) NULL,
    s90 nvarchar(max) NULL,
    s95 nvarchar(max) NULL,
    devertek decimal(19, 6) NULL,
    devafa decimal(19, 6) NULL,
    devnetto decimal(19, 6) NULL,
    kerekit decimal(19, 6) NULL,
    afadat datetime2(7) NULL,
    arfolyam decimal(19, 6) NULL,
    devarf nvarchar(max) NULL,
    fdat datetime2(7) NULL,
    pbiz nvarchar(max) NULL,
    afabais nvarchar(max) NULL,
    hivjell nvarchar(max) NULL,
    valos smallint NULL,
    kruserid int NULL,
    sorszam nvarchar(max) NULL,
    kipontoz smallint NULL,
    bizonylatid int NOT NULL,
    vegleges smallint NULL,
    rogzdat datetime2(7) NULL,
    bankid int NULL,
    devrovnev nvarchar(max) NULL,
    afatipid int NULL,
    afagyujt nvarchar(max) NULL,
    kereszt decimal(19, 6) NOT NULL,
    deldat datetime2(7) NOT NULL
);
GO
IF OBJECT_ID(N'dbo.kontirsav_torles', N'TR') IS NOT NULL DROP TRIGGER dbo.kontirsav_torles;
GO
CREATE TRIGGER dbo.kontirsav_torles ON dbo.kontirsav AFTER DELETE
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.delnaplo SELECT d.*, SYSDATETIME() FROM deleted d;
END
GO
IF OBJECT_ID(N'dbo.bankpartner', N'U') IS NULL
CREATE TABLE dbo.bankpartner (
    bankpartnerid int IDENTITY(1, 1) NOT NULL,
    bankszam nvarchar(max) NULL,
    partnerid int NULL,
    CONSTRAINT PK_bankpartner PRIMARY KEY (bankpartnerid)
);
GO
IF OBJECT_ID(N'dbo.kivonat', N'U') IS NULL
CREATE TABLE dbo.kivonat (
    kivonatid int IDENTITY(1, 1) NOT NULL,
    msgid nvarchar(max) NULL,
    generdat datetime2(7) NULL,
    cegnev nvarchar(max) NULL,
    beolvasva datetime2(7) NULL,
    kruserid int NULL,
    CONSTRAINT PK_kivonat PRIMARY KEY (kivonatid)
);
GO
IF OBJECT_ID(N'dbo.kivonatfej', N'U') IS NULL
CREATE TABLE dbo.kivonatfej (
    kivonatfejid int IDENTITY(1, 1) NOT NULL,
    kivonatid int NOT NULL,
    bankfokszam nvarchar(max) NULL,
    bankszam nvarchar(max) NULL,
    dnem nvarchar(max) NULL,
    kivdatum datetime2(7) NULL,
    kivbizszam nvarchar(max) NULL,
    nyito decimal(19, 6) NULL,
    terheles decimal(19, 6) NULL,
    jovairas decimal(19, 6) NULL,
    zaro decimal(19, 6) NULL,
    statusz smallint NULL,
    CONSTRAINT PK_kivonatfej PRIMARY KEY (kivonatfejid)
);
GO
IF OBJECT_ID(N'dbo.kivonattetelkontiroz', N'U') IS NULL
CREATE TABLE dbo.kivonattetelkontiroz (
    kivonattetelkontirozid int IDENTITY(1, 1) NOT NULL,
    kivonattetelid int NOT NULL,
    s20 nvarchar(max) NULL,
    s25 nvarchar(max) NULL,
    s30 nvarchar(max) NULL,
    s40 nvarchar(max) NULL,
    s45 nvarchar(max) NULL,
    s50 nvarchar(max) NULL,
    s60 decimal(19, 6) NULL,
    partnerid int NULL,
    devertek decimal(19, 6) NULL,
    arfolyam decimal(19, 6) NULL,
    kereszt decimal(19, 6) NULL,
    devizanem nvarchar(max) NULL,
    CONSTRAINT PK_kivonattetelkontiroz PRIMARY KEY (kivonattetelkontirozid)
);
GO
IF OBJECT_ID(N'dbo.fixbankszamla', N'U') IS NULL
CREATE TABLE dbo.fixbankszamla (
    bankallandoid int IDENTITY(1, 1) NOT NULL,
    displaynev nvarchar(max) NULL,
    bankszam nvarchar(max) NULL,
    ellenszamla nvarchar(max) NULL,
    megjegyzes nvarchar(max) NULL,
    megnevezes nvarchar(max) NULL,
    CONSTRAINT PK_fixbankszamla PRIMARY KEY (bankallandoid)
);
GO
IF OBJECT_ID(N'dbo.banktranmegj', N'U') IS NULL
CREATE TABLE dbo.banktranmegj (
    bankmegjid int IDENTITY(1, 1) NOT NULL,
    displaynev nvarchar(max) NULL,
    banktrankod nvarchar(max) NULL,
    bankmegj nvarchar(max) NULL,
    bankkozlemeny nvarchar(max) NULL,
    ellenszamla nvarchar(max) NULL,
    megjegyzes nvarchar(max) NULL,
    megnevezes nvarchar(max) NULL,
    CONSTRAINT PK_banktranmegj PRIMARY KEY (bankmegjid)
);
GO
IF OBJECT_ID(N'dbo.bizonylat_egyeb', N'U') IS NULL
CREATE TABLE dbo.bizonylat_egyeb (
    bizonylatid int NOT NULL,
    eredeti_teljesites_datuma datetime2(7) NULL,
    egyeb nvarchar(max) NULL,
    CONSTRAINT PK_bizonylat_egyeb PRIMARY KEY (bizonylatid)
);
GO
IF OBJECT_ID(N'dbo.kapcsf', N'U') IS NULL
CREATE TABLE dbo.kapcsf (
    partnerid int NOT NULL,
    s35 nvarchar(100) NOT NULL,
    s35_1 nvarchar(100) NOT NULL,
    mgj nvarchar(max) NULL,
    alap decimal(19, 6) NOT NULL,
    afa decimal(19, 6) NOT NULL,
    CONSTRAINT PK_kapcsf PRIMARY KEY (partnerid, s35, s35_1)
);
GO
IF OBJECT_ID(N'dbo.iktat', N'U') IS NULL
CREATE TABLE dbo.iktat (
    iktatev smallint NOT NULL,
    iktatho smallint NOT NULL,
    iktatnaplo smallint NOT NULL,
    iktatbetu nvarchar(100) NOT NULL,
    iktatsorszam int NOT NULL,
    CONSTRAINT PK_iktat PRIMARY KEY (iktatev, iktatho, iktatnaplo, iktatbetu)
);
GO
IF OBJECT_ID(N'dbo.navonlineszla', N'U') IS NULL
CREATE TABLE dbo.navonlineszla (
    transactionid nvarchar(100) NOT NULL,
    bizonylatid int NOT NULL,
    invoicenumber nvarchar(100) NOT NULL,
    invoicedirection smallint NOT NULL,
    paymentmethod smallint NOT NULL,
    invoiceissuedate datetime2(7) NOT NULL,
    invoicedeliverydate datetime2(7) NULL,
    originalinvoicenumber nvarchar(max) NULL,
    insdate datetime2(7) NULL,
    invoicecategory smallint NOT NULL,
    version nvarchar(max) NULL,
    invoicexml nvarchar(max) NULL,
    CONSTRAINT PK_navonlineszla PRIMARY KEY (transactionid, invoicenumber)
);
GO
IF OBJECT_ID(N'dbo.felbontasr', N'U') IS NULL
CREATE TABLE dbo.felbontasr (
    f_id int IDENTITY(1, 1) NOT NULL,
    kulcs int NOT NULL,
    kh_kod int NULL,
    kv_kod int NULL,
    m01 int NULL,
    f_szazalek decimal(19, 6) NULL,
    f_ertek decimal(19, 6) NULL,
    f_ertekvaluta decimal(19, 6) NULL,
    kulcstype int NOT NULL,
    CONSTRAINT PK_felbontasr PRIMARY KEY (f_id)
);
GO
IF OBJECT_ID(N'dbo.kivonattetel', N'U') IS NULL
CREATE TABLE dbo.kivonattetel (
    kivonattetelid int IDENTITY(1, 1) NOT NULL,
    kivonatfejid int NOT NULL,
    sorszam nvarchar(max) NULL,
    erteknap datetime2(7) NULL,
    banktrankod nvarchar(max) NULL,
    bankmegj nvarchar(max) NULL,
    creditdebit smallint NULL,
    ellenszamla nvarchar(max) NULL,
    pnev nvarchar(max) NULL,
    kozlemeny nvarchar(max) NULL,
    ertek decimal(19, 6) NULL,
    statusz smallint NULL,
    tipus smallint NULL,
    CONSTRAINT PK_kivonattetel PRIMARY KEY (kivonattetelid)
);
GO
IF OBJECT_ID(N'dbo.webhivatkozas', N'U') IS NULL
CREATE TABLE dbo.webhivatkozas (
    hivid int IDENTITY(1, 1) NOT NULL,
    beolvasva datetime2(7) NULL,
    bszam nvarchar(max) NULL,
    hiv1 nvarchar(max) NULL,
    hiv2 nvarchar(max) NULL,
    ertek decimal(19, 6) NULL,
    CONSTRAINT PK_webhivatkozas PRIMARY KEY (hivid)
);
GO

-- The first user of a new company database: the login (UserAdatKiolvasUj) accepts a user whose password (jelszo) is empty.
IF NOT EXISTS (SELECT 1 FROM dbo.kruser)
BEGIN
    INSERT INTO dbo.krusergroup (ugnev) VALUES (N'Rendszergazda');
    INSERT INTO dbo.kruser (krusergroupid, krusernev, accnev) VALUES (SCOPE_IDENTITY(), N'Rendszergazda', N'admin');
END
-- the company row (krceg) whose profile the company pages update (SaveCegParam: company data, addresses, NAV data)
IF NOT EXISTS (SELECT 1 FROM dbo.krceg)
    INSERT INTO dbo.krceg (cegnev) VALUES (LEFT(DB_NAME(), 100));
GO

-- adotorv: the depreciation by the tax law (eszkecsat, % a year of the gross value eszknyitobrutto) of asset @eszkkod
-- for the days from @kezdodat (or the start of depreciation, if later) to @zarodat, at most what is left of the gross value
-- above the residual value. @tempid is passed by the callers and not used here.
IF OBJECT_ID(N'dbo.adotorv') IS NOT NULL DROP FUNCTION dbo.adotorv;
GO
CREATE FUNCTION dbo.adotorv (@eszkkod nvarchar(100), @kezdodat datetime2(7), @zarodat datetime2(7), @tempid smallint)
RETURNS TABLE
AS
RETURN
    SELECT e.eszkkod, n.napok,
        CAST(CASE WHEN sz.ecs > sz.marad THEN sz.marad ELSE sz.ecs END AS decimal(19, 6)) AS ecsertek
    FROM dbo.eszkoz e
    CROSS APPLY (SELECT CASE WHEN e.eszkecskezd > @zarodat THEN 0
        ELSE DATEDIFF(day, CASE WHEN e.eszkecskezd > @kezdodat THEN e.eszkecskezd ELSE @kezdodat END, @zarodat) + 1 END AS napok) n
    CROSS APPLY (SELECT ROUND(ISNULL(e.eszknyitobrutto, 0) * ISNULL(e.eszkecsat, 0) / 100 * n.napok / 365.0, 0) AS ecs,
        ISNULL(e.eszknyitobrutto, 0) - ISNULL(e.eszknyitoecsat, 0) - ISNULL(e.eszkmaradvany, 0) AS marad) sz
    WHERE e.eszkkod = @eszkkod;
GO

-- afa_aktualis: the VAT rate of VAT type @afatipus_id valid at @hivdat (the afatip row with the latest ervkezd not after it).
IF OBJECT_ID(N'dbo.afa_aktualis') IS NOT NULL DROP FUNCTION dbo.afa_aktualis;
GO
CREATE FUNCTION dbo.afa_aktualis (@afatipus_id int, @hivdat datetime2(7))
RETURNS TABLE
AS
RETURN
    SELECT TOP (1) t.afatipus_nev AS afatipusneve, a.afa AS afaszazalek, a.afabiznev AS afabizosszes, a.afatetnev AS afatetelsor
    FROM dbo.afatip a
    LEFT JOIN dbo.afatipusok t ON t.afatipusid = a.afatipusid
    WHERE a.afatipusid = @afatipus_id AND (a.ervkezd IS NULL OR a.ervkezd <= @hivdat)
    ORDER BY a.ervkezd DESC;
GO

-- arfolyam_ertek: the exchange rate of currency @hivdev at bank @hivbank valid at @hivdat (as kontirdataprovider.GetAktualisArfolyam reads it).
IF OBJECT_ID(N'dbo.arfolyam_ertek') IS NOT NULL DROP FUNCTION dbo.arfolyam_ertek;
GO
CREATE FUNCTION dbo.arfolyam_ertek (@hivbank int, @hivdev nvarchar(100), @hivdat datetime2(7))
RETURNS TABLE
AS
RETURN
    SELECT TOP (1) bankid, devrovnev, devdat, devertv, devertk, deverte, deverteurv, deverteurk, deverteure
    FROM dbo.arfolyam
    WHERE bankid = @hivbank AND devrovnev = @hivdev AND devdat <= @hivdat
    ORDER BY devdat DESC;
GO

-- partner_torol: deletes partner @pid with its groups, contacts, sites and list selections, if no booking or document names it.
-- @sikeres: 1 deleted, 0 not.
IF OBJECT_ID(N'dbo.partner_torol') IS NOT NULL DROP PROCEDURE dbo.partner_torol;
GO
CREATE PROCEDURE dbo.partner_torol @pid int, @sikeres smallint OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sikeres = 0;
    IF EXISTS (SELECT 1 FROM dbo.kontirsav WHERE partnerid = @pid) OR EXISTS (SELECT 1 FROM dbo.kontirsavr WHERE partnerid = @pid)
        OR EXISTS (SELECT 1 FROM dbo.bizonylat WHERE partnerid = @pid) OR EXISTS (SELECT 1 FROM dbo.dokumentumok WHERE partnerid = @pid)
        RETURN;
    BEGIN TRANSACTION;
    DELETE FROM dbo.pcsop WHERE partnerid = @pid;
    DELETE FROM dbo.pkontakt WHERE partnerid = @pid;
    DELETE FROM dbo.partnerkulsoid WHERE partnerid = @pid;
    DELETE FROM dbo.telephely WHERE partnerid = @pid;
    DELETE FROM dbo.kivpartner WHERE partnerid = @pid;
    DELETE FROM dbo.partner WHERE partnerid = @pid;
    IF @@ROWCOUNT = 1 SET @sikeres = 1;
    COMMIT TRANSACTION;
END
GO

-- passwordmodi: sets the password of user @userazon to @passw_new if @passw_old is its password (an empty one matches no password).
-- @sikeres: 1 changed, 0 not.
IF OBJECT_ID(N'dbo.passwordmodi') IS NOT NULL DROP PROCEDURE dbo.passwordmodi;
GO
CREATE PROCEDURE dbo.passwordmodi @userazon int, @passw_old nvarchar(max), @passw_new nvarchar(max), @sikeres smallint OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.kruser SET jelszo = @passw_new
    WHERE kruserid = @userazon AND (jelszo = @passw_old OR (ISNULL(jelszo, N'') = N'' AND ISNULL(@passw_old, N'') = N''));
    SET @sikeres = CASE WHEN @@ROWCOUNT = 1 THEN 1 ELSE 0 END;
END
GO

-- pcsop_tool: @add = 1 puts partner @partnerazonosito into partner group @csoportazonosito (@prim = 1: as its primary group,
-- the others of the partner no longer primary), @add = 0 takes it out. @sikeres: 1 done, 0 not.
IF OBJECT_ID(N'dbo.pcsop_tool') IS NOT NULL DROP PROCEDURE dbo.pcsop_tool;
GO
CREATE PROCEDURE dbo.pcsop_tool @partnerazonosito int, @csoportazonosito int, @prim smallint, @add smallint, @sikeres smallint OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sikeres = 0;
    IF @add = 1
    BEGIN
        IF NOT EXISTS (SELECT 1 FROM dbo.pcsoptip WHERE pcstipid = @csoportazonosito) RETURN;
        IF @prim = 1 UPDATE dbo.pcsop SET prim = 0 WHERE partnerid = @partnerazonosito AND pcstipid <> @csoportazonosito;
        IF EXISTS (SELECT 1 FROM dbo.pcsop WHERE partnerid = @partnerazonosito AND pcstipid = @csoportazonosito)
            UPDATE dbo.pcsop SET prim = @prim WHERE partnerid = @partnerazonosito AND pcstipid = @csoportazonosito;
        ELSE
            INSERT INTO dbo.pcsop (partnerid, pcstipid, prim) VALUES (@partnerazonosito, @csoportazonosito, @prim);
        SET @sikeres = 1;
    END
    ELSE
    BEGIN
        DELETE FROM dbo.pcsop WHERE partnerid = @partnerazonosito AND pcstipid = @csoportazonosito;
        SET @sikeres = CASE WHEN @@ROWCOUNT > 0 THEN 1 ELSE 0 END;
    END
END
GO

-- pcsoptip_torol: deletes partner group type @pcsoptipid and the memberships in it. @sikeres: 1 deleted, 0 not.
IF OBJECT_ID(N'dbo.pcsoptip_torol') IS NOT NULL DROP PROCEDURE dbo.pcsoptip_torol;
GO
CREATE PROCEDURE dbo.pcsoptip_torol @pcsoptipid int, @sikeres smallint OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRANSACTION;
    DELETE FROM dbo.pcsop WHERE pcstipid = @pcsoptipid;
    DELETE FROM dbo.pcsoptip WHERE pcstipid = @pcsoptipid;
    SET @sikeres = CASE WHEN @@ROWCOUNT = 1 THEN 1 ELSE 0 END;
    COMMIT TRANSACTION;
END
GO

-- ShowDecrypted: shows the text of procedure or function @procName.
IF OBJECT_ID(N'dbo.ShowDecrypted') IS NOT NULL DROP PROCEDURE dbo.ShowDecrypted;
GO
CREATE PROCEDURE dbo.ShowDecrypted @procName nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT OBJECT_DEFINITION(OBJECT_ID(@procName)) AS definicio;
END
GO

-- usergroup_torol: deletes user group @csoport with its rights, if no user belongs to it. @sikeres: 1 deleted, 0 not.
IF OBJECT_ID(N'dbo.usergroup_torol') IS NOT NULL DROP PROCEDURE dbo.usergroup_torol;
GO
CREATE PROCEDURE dbo.usergroup_torol @csoport int, @sikeres smallint OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sikeres = 0;
    IF EXISTS (SELECT 1 FROM dbo.kruser WHERE krusergroupid = @csoport) RETURN;
    BEGIN TRANSACTION;
    DELETE FROM dbo.krgrjog WHERE krusergroupid = @csoport;
    DELETE FROM dbo.krusergroup WHERE krusergroupid = @csoport;
    IF @@ROWCOUNT = 1 SET @sikeres = 1;
    COMMIT TRANSACTION;
END
GO
