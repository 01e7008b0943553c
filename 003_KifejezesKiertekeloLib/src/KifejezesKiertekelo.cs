using System.Collections.Generic;
using System.Linq;

namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// Ez az osztály reprezentál egy *algebrai kifejezés* feldolgozó (felépítő és kiértékelő) algoritmust.
    /// </summary>
    public class KifejezesKiertekelo
    {
        /// <summary>
        /// Ez az objektum fogja tárolni a kapott kifejezésünket
        /// </summary>
        private string m_Kifejezes;

        /// <summary>
        /// Igaz, ha a legutóbbi szintaktikai ellenőrzés sikeres volt és a kifejezésfa felépült.
        /// </summary>
        private bool m_SzintaktikaOK;

        /// <summary>
        /// Debuggolást végző objektum.
        /// </summary>
        private IDebugger m_Debugger;

        /// <summary>
        /// A regisztrált token értelmezők, prioritás szerint csökkenő sorrendben.
        /// </summary>
        private List<ITokenErtelmezo> m_TokenErtelmezok;

        /// <summary>
        /// A feldolgozás alatt álló operátorok verme.
        /// </summary>
        private Stack<Token> m_Operatorok;

        /// <summary>
        /// A már felépített részfák verme.
        /// </summary>
        private Stack<Token> m_Reszfak;

        /// <summary>
        /// A kifejezés következő feldolgozandó karakterének indexe.
        /// </summary>
        private int m_Index; 

        /// <summary>
        /// Az utolsó művelet során keletkezett hiba leírása.
        /// </summary>
        private string m_Hibauzenet;

        /// <summary>
        /// A feldolgozandó kifejezés. Beállításakor a szintaktikai ellenőrzést újra el kell végezni.
        /// </summary>
        public string Kifejezes
        { 
            get { return m_Kifejezes; }
            set
            {
                m_Kifejezes = value;
                m_SzintaktikaOK = false;
            }
        }
        /// <summary>
        /// Debuggolást végző objektum. Alapból üres.
        /// </summary>
        public IDebugger Debugger
        {
            get { return m_Debugger; }
            set { m_Debugger = value; }
        }

        /// <summary>
        /// Ha az utolsó művelet (szintaktikaellenőrzés/kiértékelés) hibát eredményezett, annak leírása.
        /// </summary>
        public string Hibauzenet
        {
            get { return m_Hibauzenet; }
        }

        /// <summary>
        /// A felépített kifejezésfa gyökere, vagy null, ha a szintaktika nem helyes.
        /// </summary>
        public Token KifejezesfaGyokere
        {
            get { return m_SzintaktikaOK ? m_Reszfak.ElementAt(0) : null; }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="KellenekAzAlapErtelmezok">Ha igaz, az alap token értelmezők regisztrálásra kerülnek.</param>
        public KifejezesKiertekelo(bool KellenekAzAlapErtelmezok = true)
        {
            m_TokenErtelmezok = null;
            m_Operatorok = null;
            m_Reszfak = null;

            m_Debugger = new UresDebugger();
            m_TokenErtelmezok = new List<ITokenErtelmezo>();
            m_SzintaktikaOK = false;

            if (KellenekAzAlapErtelmezok)
            {
                ErtelmezoRegisztralas(new AlapErtekTokenErtelmezo());
                ErtelmezoRegisztralas(new AlapLogikaiErtekErtelmezo());
                ErtelmezoRegisztralas(new AlapOperatorTokenErtelmezo());
                ErtelmezoRegisztralas(new AlapFunkcioTokenErtelmezo());
            }
        }

        /// <summary>
        /// Token értelmező regisztrálása, prioritása szerinti helyre.
        /// </summary>
        /// <param name="Ertelmezo"></param>
        public void ErtelmezoRegisztralas(ITokenErtelmezo Ertelmezo)
        {
            for (int i = 0; i < m_TokenErtelmezok.Count; i++)
            {
                if (Ertelmezo.Prioritas > m_TokenErtelmezok[i].Prioritas)
                {
                    m_TokenErtelmezok.Insert(i, Ertelmezo);
                    return;
                }
            }

            m_TokenErtelmezok.Add(Ertelmezo);
        }

        /// <summary>
        /// Szintaktikai ellenőrzés és a kifejezésfa felépítése. Hiba esetén hamissal tér vissza.
        /// </summary>
        /// <returns></returns>
        public bool SzintaktikaEllenorzes()
        {
            try
            {
                m_SzintaktikaOK = false;

                m_Debugger.Uzenet("Lexikum felterkepzes elkezdodott!");
                m_Debugger.Soremeles();

                m_Index = 0;
                m_Hibauzenet = "";

                m_Operatorok = new Stack<Token>();
                m_Reszfak = new Stack<Token>();

                Token Soron;
                bool OperandusKell = true;

                while ((Soron = _NextToken(OperandusKell)) != null)
                {
                    m_Debugger.Uzenet(string.Format("Token meghatarozva! Pozicio: {0}, Forma: {1}, Tipus: {2}", Soron.KezdoPozicio, Soron.Szoveg, Soron.TokenTipusSzoveg));
                    m_Debugger.Soremeles();

                    Soron.ErtekStackMerete = m_Reszfak.Count;

                    if (Soron.TokenTipusa == ETokenTipus.Ertek) 
                    {
                        m_Reszfak.Push(Soron);

                        OperandusKell = false;
                    }
                    else if (Soron.TokenTipusa == ETokenTipus.Valaszto)
                    {
                        m_Reszfak.Push(Soron);

                        OperandusKell = false;
                    }
                    else if (Soron.TokenTipusa == ETokenTipus.NyitoZarojel)
                    {
                        m_Operatorok.Push(Soron);

                        OperandusKell = true;
                    }
                    else if (Soron.TokenTipusa == ETokenTipus.ZaroZarojel)
                    {
                        while (m_Operatorok.Count > 0 && m_Operatorok.ElementAt(0).TokenTipusa != ETokenTipus.NyitoZarojel)
                            m_Operatorok.Pop().OperandusokBegyujtese(m_Reszfak);

                        if (m_Operatorok.Count == 0 || m_Operatorok.ElementAt(0).TokenTipusa != ETokenTipus.NyitoZarojel)
                            throw new KifejezesException(Soron, "Nincs nyito zarojel.");

                        OperandusKell = true;
                    }
                    else if (Soron.TokenTipusa == ETokenTipus.KovetoZarojel)
                    {
                        while (m_Operatorok.Count > 0 && m_Operatorok.ElementAt(0).TokenTipusa != ETokenTipus.NyitoZarojel)
                            m_Operatorok.Pop().OperandusokBegyujtese(m_Reszfak);

                        if (m_Operatorok.Count == 0 || m_Operatorok.ElementAt(0).TokenTipusa != ETokenTipus.NyitoZarojel)
                            throw new KifejezesException(Soron, "Nincs nyito zarojel.");

                        NyitoZarojelOperatorToken T = (NyitoZarojelOperatorToken) m_Operatorok.Pop();
                        T.OperandusokBegyujtese(m_Reszfak);

                        OperandusKell = false;

                        // Ha a zárójel egy funkció paraméterlistája volt, a funkció is begyűjti az operandusait.
                        if (m_Operatorok.Count > 0 && m_Operatorok.ElementAt(0).TokenTipusa == ETokenTipus.Funkcio)
                            m_Operatorok.Pop().OperandusokBegyujtese(m_Reszfak); 
                    }
                    else if (Soron.TokenTipusa == ETokenTipus.Operator)
                    {
                        while (m_Operatorok.Count > 0 && 
                            m_Operatorok.ElementAt(0).TokenTipusa == ETokenTipus.Operator &&
                            !(m_Operatorok.ElementAt(0).Prioritas < Soron.Prioritas))
                        {
                            m_Operatorok.Pop().OperandusokBegyujtese(m_Reszfak);
                        }

                        m_Operatorok.Push(Soron);

                        OperandusKell = true;
                    }
                    else if (Soron.TokenTipusa == ETokenTipus.Funkcio)
                    {
                        m_Operatorok.Push(Soron);
                        OperandusKell = true;
                    }
                }

                // A megmaradt operátorok begyűjtik az operandusaikat:
                while (m_Operatorok.Count > 0)
                    m_Operatorok.Pop().OperandusokBegyujtese(m_Reszfak);

                if (m_Reszfak.Count != 1)
                    throw new KifejezesException(null, "nincs operandus.");

                m_SzintaktikaOK = true;

                return true;
            }
            catch (KifejezesException Hiba)
            {
                if (Hiba.Token == null)
                    m_Hibauzenet = Hiba.Uzenet;
                else
                    m_Hibauzenet = string.Format("{0} {1}. pozíció: {2}.", Hiba.Uzenet,
                        Hiba.Token.KezdoPozicio + 1, Hiba.Token.Szoveg);

                return false;
            }
        }

        /// <summary>
        /// A kifejezés értékének kiszámítása. Ha szükséges, előtte elvégzi a szintaktikai ellenőrzést.
        /// Hiba esetén null-lal tér vissza.
        /// </summary>
        /// <returns></returns>
        public Ertek Kiertekeles()
        {
            try
            {
                if (!m_SzintaktikaOK)
                    if (!SzintaktikaEllenorzes())
                        return null;

                Ertek Kimenet = m_Reszfak.ElementAt(0).Erteke;

                if (Kimenet.ErtekTipus == EErtekTipus.EgeszErtek)
                {
                    Kimenet.LebegopontosErtek = Kimenet.EgeszErtek;
                }

                return Kimenet;
            }
            catch (KifejezesException Hiba)
            {
                if (Hiba.Token == null)
                    m_Hibauzenet = Hiba.Uzenet;
                else
                    m_Hibauzenet = string.Format("{0} {1}. pozíció: {2}.", Hiba.Uzenet,
                        Hiba.Token.KezdoPozicio + 1, Hiba.Token.Szoveg);

                return null;
            }
        }

        /// <summary>
        /// A következő token meghatározása a regisztrált értelmezők segítségével.
        /// A kifejezés végén null-lal tér vissza.
        /// </summary>
        /// <returns>A következő token.</returns>
        private Token _NextToken(bool OperandusKell)
        {
            _SkipSpaces();

            if(m_Index >= m_Kifejezes.Length)
                return null;

            int KovetkezoIndex;
            Token KovetkezoToken;

            foreach (ITokenErtelmezo Ertelmezo in m_TokenErtelmezok)
            {
                KovetkezoIndex = m_Index;

                KovetkezoToken = Ertelmezo.Ertelmezes(m_Kifejezes, ref KovetkezoIndex, OperandusKell);

                if (KovetkezoToken != null)
                {
                    m_Index = KovetkezoIndex;

                    return KovetkezoToken;
                }
            }

            throw new KifejezesException(null, "Hibás a kifejezés " + (m_Index + 1) + ". karakterétől." );
        }

        /// <summary>
        /// Átlépi a szóköz, '\n', '\r' és '\t' karaktereket.
        /// </summary>
        private void _SkipSpaces()
        {
            while(m_Index < m_Kifejezes.Length && 
                (!(m_Kifejezes[m_Index] != ' ' && m_Kifejezes[m_Index] != '\r' &&
                m_Kifejezes[m_Index] != '\n') || m_Kifejezes[m_Index] == '\t'))
                m_Index++;
        }
    }
}
