<?xml version="1.0" encoding="utf-8"?>
<!-- Fizetési felszólítás sablonja (Listák / Egyenlegközlés / Fizetési felszólítás), ahogy TemplateFeldolgoz olvassa:
     tabla (szelesseg: a sor szélessége %-ban) sor-okkal; a sor cella-i (szelesseg %-ban, a cella egy szöveg vagy egy html elem);
     sor tipus="tetel": a partner nyitott tételei soronként, tipus="osszesito": devizanemenként összesítve; ujsor, vonal.
     Helyőrzők [címke] alakban: a cég (Partner ...), a címzett (Viszonyelfelszólító ...), a tételek (Biz ..., Fiz hat dátuma, ...). -->
<sablon title="Fizetési felszólítás" tipus="118">
  <tabla szelesseg="100%">
    <sor><cella szelesseg="60%"><b>[Partner neve]</b></cella><cella szelesseg="40%">[Partner város], [Jelentés dátuma]</cella></sor>
    <sor><cella szelesseg="60%">[Partner címe]</cella><cella szelesseg="40%">[Viszonyelfelszólító email]</cella></sor>
  </tabla>
  <ujsor/>
  <tabla szelesseg="100%">
    <sor><cella szelesseg="100%"><b>[Viszonyelfelszólító neve]</b></cella></sor>
    <sor><cella szelesseg="100%">[Viszonyelfelszólító irsz] [Viszonyelfelszólító város]</cella></sor>
    <sor><cella szelesseg="100%">[Viszonyelfelszólító cím]</cella></sor>
  </tabla>
  <ujsor/>
  <tabla szelesseg="100%">
    <sor><cella szelesseg="100%"><b>Fizetési felszólítás</b></cella></sor>
    <sor><cella szelesseg="100%">Tisztelt Partnerünk! Könyveink szerint az alábbi számlák fizetési határideje lejárt. Kérjük, az összeget mielőbb egyenlítse ki; ha időközben megtette, levelünket tekintse tárgytalannak.</cella></sor>
  </tabla>
  <ujsor/>
  <tabla szelesseg="100%">
    <sor><cella szelesseg="20%"><b>Számla kelte</b></cella><cella szelesseg="25%"><b>Számlaszám</b></cella><cella szelesseg="20%"><b>Fizetési határidő</b></cella><cella szelesseg="25%"><b>Összeg</b></cella><cella szelesseg="10%"><b>Pénznem</b></cella></sor>
  </tabla>
  <vonal szelesseg="100"/>
  <tabla szelesseg="100%">
    <sor tipus="tetel"><cella szelesseg="20%">[Biz kelt]</cella><cella szelesseg="25%">[Biz szám]</cella><cella szelesseg="20%">[Fiz hat dátuma]</cella><cella szelesseg="25%">[Számla bruttó összege]</cella><cella szelesseg="10%">[Bizonylat devrov név]</cella></sor>
  </tabla>
  <vonal szelesseg="100"/>
  <tabla szelesseg="100%">
    <sor tipus="osszesito"><cella szelesseg="65%"><b>Összesen:</b></cella><cella szelesseg="25%">[Számla bruttó összege]</cella><cella szelesseg="10%">[Bizonylat devrov név]</cella></sor>
  </tabla>
  <ujsor/>
  <tabla szelesseg="100%">
    <sor><cella szelesseg="100%">Tisztelettel: [Partner cégneve]</cella></sor>
  </tabla>
</sablon>
