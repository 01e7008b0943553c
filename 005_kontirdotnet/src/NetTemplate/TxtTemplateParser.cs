using System.Collections.Generic;

namespace NetTemplate
{
    // A szöveges sablon helyőrzőinek kiértékelője (a fizetési felszólítás cellái, kontirdataprovider.TemplateFeldolgoz.cs):
    // a felvett címkék (TemplateTag) helyére azok értékét írja. A helyőrző jelölése a projekt fájljaiból nem
    // olvasható ki (nincs meg egy sablon sem); itt [címke] alakú.
    public class TxtTemplateParser
    {
        private readonly List<TemplateTag> _tags = new List<TemplateTag>();

        public void AddTag(TemplateTag tag)
        {
            _tags.Add(tag);
        }

        public string ParseTemplateString(string tmplstring)
        {
            string s = tmplstring ?? string.Empty;
            foreach (TemplateTag t in _tags)
                s = s.Replace("[" + t.Tag + "]", t.Value ?? string.Empty);
            return s;
        }
    }
}
