/*
 * Provides an expression token whose value is read from one of five settings held in static
 * fields: four integers and one floating-point number. Callers assign the static properties before
 * evaluation. Each token stores a selector from 1 to 5 and reads the matching setting only when
 * Erteke is fetched. Because the fields are shared, every token sees the latest assignment.
 */
using KifejezesKiertekeloLib;

namespace kontirdotnet
{
    internal class KontirNevToken : Token
    {
        private static int m_evtol;
        private static int m_evig;
        private static int m_hotol;
        private static int m_hoig;
        private static double m_eha;
        /// <summary>
        /// Per-token selector: 1 to 4 pick Evtol, Evig, Hotol and Hoig, 5 picks Eha, and any other
        /// value makes Erteke throw.
        /// </summary>
        private int m_Tipusa;

        public static int Evtol
        {
            get { return m_evtol; }
            set { m_evtol = value; }
        }
        public static int Evig
        {
            get { return m_evig; }
            set { m_evig = value; }
        }
        public static int Hotol
        {
            get { return m_hotol; }
            set { m_hotol = value; }
        }
        public static int Hoig
        {
            get { return m_hoig; }
            set { m_hoig = value; }
        }
        public static double Eha
        {
            get { return m_eha; }
            set { m_eha = value; }
        }

        public KontirNevToken(string TokenSzoveg, int TokenKezdoPozicio, int TokenTipusa)
        {
            // The token kind is always 3, whatever TokenTipusa holds; that argument only sets the
            // selector.
            m_TokenTipusa = 3;
            m_Szoveg = TokenSzoveg;
            m_KezdoPozicio = TokenKezdoPozicio;
            m_Tipusa = TokenTipusa;
        }

        public override Ertek Erteke
        {
            get
            {
                // An integer setting is wrapped with UjEgeszErtek, Eha with UjLebegopontosErtek,
                // and each result then passes through NodeFeliratCsere.
                if (m_Tipusa == 1)
                    return NodeFeliratCsere(Ertek.UjEgeszErtek(Evtol));
                else if (m_Tipusa == 2)
                    return NodeFeliratCsere(Ertek.UjEgeszErtek(Evig));
                else if (m_Tipusa == 3)
                    return NodeFeliratCsere(Ertek.UjEgeszErtek(Hotol));
                else if (m_Tipusa == 4)
                    return NodeFeliratCsere(Ertek.UjEgeszErtek(Hoig));
                else if (m_Tipusa == 5)
                    return NodeFeliratCsere(Ertek.UjLebegopontosErtek(Eha));
                else
                    throw new KifejezesException(this, "Érvénytelen kontírdefiníció környezeti változó token: " + m_Szoveg);
            }
        }
    }
}
