/*
 * Adds account-posting specific pieces to the expression evaluator: a name interpreter that turns
 * five fixed variable names into numbered KontirNevToken objects, and function tokens whose Erteke
 * getters check argument types and ranges and then compute a floating-point result. Each function
 * token keeps the ValtozoKiertekelesehezseged object given to its constructor. On evaluation it
 * builds a small helper (KontirSumFunctioImp or KontirAEAFunctioImp), hands it that object and
 * calls it, and the helper forwards straight to KontirSumF or AfaGyujtoSum on it. Failed checks
 * throw KifejezesException tied to the token itself, and the three tokens in the region share one
 * body, differing only in the two boolean flags they pass on.
 */
using System;
 
using KifejezesKiertekeloLib;
using System.Windows;
using System.Runtime.CompilerServices;
 
namespace kontirdotnet
{
    /// <summary>
    /// Az osztály feladata a kontíres kifejezések kiértékelésekor a kontírozás sajátos változóneveinek kezelése.
    /// </summary>
    class KulsoKontirNevErtelmezo : NevAlapuTokenErtelmezo
    {
        public override int Prioritas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 5; }
        }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Token NevErtekeles(string Nev, int Kezdopozicio)
        {
            // The name is upper-cased once so the comparisons below ignore case (string.ToUpper
            // follows the current culture). The token still receives the original Nev, so its text
            // keeps the spelling used in the expression.
            string S=Nev.ToUpper();
            // Each of the five fixed names maps to its own index, 1 to 5, in KontirNevToken, and
            // the start position is passed along unchanged. Example: if the upper-cased name
            // equals the third string, the token gets index 3.
            if (S == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55124)) return new KontirNevToken(Nev, Kezdopozicio, 1);
            if (S == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55138)) return new KontirNevToken(Nev, Kezdopozicio, 2);
            if (S == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55150)) return new KontirNevToken(Nev, Kezdopozicio, 3);
            if (S == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55160)) return new KontirNevToken(Nev, Kezdopozicio, 4);
            if (S == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55168)) return new KontirNevToken(Nev, Kezdopozicio, 5);
            // Any other name yields null, so this interpreter produces no token for it.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KulsoKontirNevErtelmezo() { }
    }
 
    /// <summary>
    /// Thin holder that forwards the sum request to the ValtozoKiertekelesehezseged it is given; it
    /// keeps no other state.
    /// </summary>
    class KontirSumFunctioImp
    {
        /// <summary>
        /// The constructor leaves this null, so the caller must assign it before calling
        /// KontirSumF, otherwise the call throws NullReferenceException.
        /// </summary>
        public ValtozoKiertekelesehezseged vseged;
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double KontirSumF(string szamlaszam,int evtol,int hotol,int evig,int hoig,string tip)
        {
            // The arguments pass through in the same order: text, start year, start month, end
            // year, end month, type string.
            return vseged.KontirSumF(szamlaszam,evtol,hotol,evig,hoig,tip);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KontirSumFunctioImp()
        {
            vseged = null;
        }
    }

    /// <summary>
    /// Function token for a call with exactly five arguments. The evaluator-state object from the
    /// constructor computes the sum, and the type string tip is fixed at construction from the
    /// function name.
    /// </summary>
    class KontirSumFunkcioToken : FunkcioToken
    {
        private ValtozoKiertekelesehezseged vseged;
        private string tip;

        /// <summary>
        /// The minimum and maximum are both 5, so the call must have exactly five arguments.
        /// </summary>
        public override int MinimumParameterSzam
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 5; }
        }

        public override int MaximumParameterSzam
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 5; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KontirSumFunkcioToken(string Nev, int TokenKezdoPozicio, ValtozoKiertekelesehezseged _vseged)
            : base(Nev, TokenKezdoPozicio)
        {
            vseged = null;
            // Default type string, kept when the name matches neither of the two names checked
            // below.
            tip = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7368);
            vseged = _vseged;
            // The comparison ignores case through ToUpper. If both checks matched, the later
            // assignment would win.
            if (Nev.ToUpper() == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(50208)) tip=fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7154);
            if (Nev.ToUpper() == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(50286)) tip=fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7160);
        }

        /// <summary>
        /// Arguments are read by position from m_ZarojelezettErtekek, and each one is evaluated
        /// through its Erteke before its type is checked. The first failing check stops evaluation.
        /// </summary>
        public override Ertek Erteke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ertek sz;
                // Argument 0 must already be a text value, since no conversion is tried. A number
                // here throws a KifejezesException tied to this token.
                if ((sz = m_ZarojelezettErtekek.GetErtek(0).Erteke).ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55178));
                Ertek szt;
                if ((szt = m_ZarojelezettErtekek.GetErtek(1).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55232));
                // Years are accepted only from 2000 to 2040 inclusive: 2040 passes, while 1999 and
                // 2041 throw.
                if (szt.EgeszErtek < 2000 || szt.EgeszErtek > 2040) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55290));
                Ertek honnan;
                if ((honnan = m_ZarojelezettErtekek.GetErtek(2).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55330));
                // Month bounds are 0 to 13 inclusive, so 0 and 13 reach KontirSumF unchanged,
                // while -1 or 14 throw.
                if (honnan.EgeszErtek < 0 || honnan.EgeszErtek > 13) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55386));
                Ertek eddig;
                // Index 3 is the end year (held in eddig) and index 4 the end month (held in
                // meddig); they are passed as evig and hoig.
                if ((eddig = m_ZarojelezettErtekek.GetErtek(3).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55424));
                if (eddig.EgeszErtek < 2000 || eddig.EgeszErtek > 2040) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55480));
                Ertek meddig;
                if ((meddig = m_ZarojelezettErtekek.GetErtek(4).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55518));
                if (meddig.EgeszErtek < 0 || meddig.EgeszErtek > 13) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55572));
                // A fresh helper is built on every evaluation and given this token's vseged; the
                // helper holds nothing else.
                KontirSumFunctioImp ksfi;
                ksfi = new KontirSumFunctioImp();
                ksfi.vseged = vseged;
                // Worked trace: arguments (text, 2023, 1, 2023, 12) pass every check and become
                // KontirSumF(text, 2023, 1, 2023, 12, tip). The double result is wrapped as a
                // floating-point Ertek and passed through NodeFeliratCsere before being returned.
                return NodeFeliratCsere(Ertek.UjLebegopontosErtek(ksfi.KontirSumF(sz.SzovegErtek, szt.EgeszErtek, honnan.EgeszErtek, eddig.EgeszErtek, meddig.EgeszErtek, tip)));
            }
        }
    }

#region AfaTiroFunkciokKifejezesben

    /// <summary>
    /// Forwarding helper for the three tokens below. Like KontirSumFunctioImp it holds only vseged,
    /// which must be set before KontirAEAF is called.
    /// </summary>
    class KontirAEAFunctioImp
    {
        public ValtozoKiertekelesehezseged vseged;
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double KontirAEAF(string gyujtokodok,string afakulcsok, bool ertekesites, bool afavagyalap, int evtol=0,int hotol=0, int evig=0, int hoig=0)
        {
            return vseged.AfaGyujtoSum(gyujtokodok, afakulcsok, ertekesites, afavagyalap, evtol, hotol, evig, hoig);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KontirAEAFunctioImp()
        {
            vseged = null;
        }
    }

    /// <summary>
    /// Token for a call with a variable number of arguments, whose result comes from AfaGyujtoSum
    /// with ertekesites=true and afavagyalap=false. The other two tokens in this region differ only
    /// in those flags.
    /// </summary>
    class KontirAEAFunkcioToken : SokParameteresFunkcioToken
    {
        public ValtozoKiertekelesehezseged vseged;
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public KontirAEAFunkcioToken(string Nev,int TokenKezdoPozicio,ValtozoKiertekelesehezseged _vseged) : base(Nev,TokenKezdoPozicio)
        {
            // vseged is first set to null and then to the argument, so its final value is whatever
            // the caller passed, null included.
            vseged=null;
            vseged=_vseged;
        }

        public override Ertek Erteke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A slot stays null when the call has fewer arguments. The call at the end then
                // substitutes string.Empty for the first two slots and 0 for the four date slots.
                Ertek parameter0 = null;
                Ertek parameter1 = null;
                Ertek parameter2 = null;
                Ertek parameter3 = null;
                Ertek parameter4 = null;
                Ertek parameter5 = null;

                // Every supplied argument is evaluated, but only positions 0 to 5 are checked and
                // kept; arguments at position 6 and above are evaluated and then ignored.
                for (int p = 0; p < m_ZarojelezettErtekek.ErtekekSzama; p++)
                {
                    Token ferT = m_ZarojelezettErtekek.GetErtek(p);
                    Ertek fer = ferT.Erteke;
                    // Shared check that the first two arguments are text. It runs before the
                    // per-position checks, so a non-text value at position 0 or 1 fails here with
                    // this message.
                    if (p < 2 && fer.ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55608));
                    if (p == 0) if ((parameter0 = m_ZarojelezettErtekek.GetErtek(p).Erteke).ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55660));
                    if (p == 1) if ((parameter1 = m_ZarojelezettErtekek.GetErtek(p).Erteke).ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55716));
                    // Positions 2 to 5 follow the same rules as the fixed-arity sum: years from
                    // 2000 to 2040 at positions 2 and 4, and months from 0 to 13 at positions 3
                    // and 5, all inclusive.
                    if (p == 2)
                    {
                        if ((parameter2 = m_ZarojelezettErtekek.GetErtek(2).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55232));
                        if (parameter2.EgeszErtek < 2000 || parameter2.EgeszErtek > 2040) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55290));
                    }
                    if (p == 3)
                    {
                        if ((parameter3 = m_ZarojelezettErtekek.GetErtek(3).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55330));
                        if (parameter3.EgeszErtek < 0 || parameter3.EgeszErtek > 13) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55386));
                    }
                    if (p == 4)
                    {
                        if ((parameter4 = m_ZarojelezettErtekek.GetErtek(4).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55424));
                        if (parameter4.EgeszErtek < 2000 || parameter4.EgeszErtek > 2040) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55480));
                    }
                    if (p == 5)
                    {
                        if ((parameter5 = m_ZarojelezettErtekek.GetErtek(5).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55518));
                        if (parameter5.EgeszErtek < 0 || parameter5.EgeszErtek > 13) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55572));
                    }
                }

                KontirAEAFunctioImp ksfi;
                ksfi = new KontirAEAFunctioImp();
                ksfi.vseged = vseged;
                // Example: with only two text arguments the call becomes KontirAEAF(a, b, true,
                // false, 0, 0, 0, 0). With six arguments (a, b, 2023, 1, 2023, 12) the dates pass
                // through as given.
                return NodeFeliratCsere(Ertek.UjLebegopontosErtek(ksfi.KontirAEAF(parameter0 != null ? parameter0.SzovegErtek : string.Empty, parameter1 != null ? parameter1.SzovegErtek : string.Empty, true, false, parameter2 != null ? parameter2.EgeszErtek : 0, parameter3 != null ? parameter3.EgeszErtek : 0, parameter4 != null ? parameter4.EgeszErtek : 0, parameter5 != null ? parameter5.EgeszErtek : 0)));
            }
        }
    }

    /// <summary>
    /// Same validation and defaults as KontirAEAFunkcioToken; only the flags differ, here
    /// ertekesites=true and afavagyalap=true.
    /// </summary>
    class KontirAEFFunkcioToken : SokParameteresFunkcioToken
    {
        public ValtozoKiertekelesehezseged vseged;
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public KontirAEFFunkcioToken(string Nev,int TokenKezdoPozicio,ValtozoKiertekelesehezseged _vseged) : base(Nev,TokenKezdoPozicio)
        {
            vseged=null;
            vseged=_vseged;
        }

        public override Ertek Erteke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ertek parameter0 = null;
                Ertek parameter1 = null;
                Ertek parameter2 = null;
                Ertek parameter3 = null;
                Ertek parameter4 = null;
                Ertek parameter5 = null;

                for (int p = 0; p < m_ZarojelezettErtekek.ErtekekSzama; p++)
                {
                    Token ferT = m_ZarojelezettErtekek.GetErtek(p);
                    Ertek fer = ferT.Erteke;
                    if (p < 2 && fer.ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55608));
                    if (p == 0) if ((parameter0 = m_ZarojelezettErtekek.GetErtek(p).Erteke).ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55660));
                    if (p == 1) if ((parameter1 = m_ZarojelezettErtekek.GetErtek(p).Erteke).ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55716));
                    if (p == 2)
                    {
                        if ((parameter2 = m_ZarojelezettErtekek.GetErtek(2).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55232));
                        if (parameter2.EgeszErtek < 2000 || parameter2.EgeszErtek > 2040) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55290));
                    }
                    if (p == 3)
                    {
                        if ((parameter3 = m_ZarojelezettErtekek.GetErtek(3).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55330));
                        if (parameter3.EgeszErtek < 0 || parameter3.EgeszErtek > 13) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55386));
                    }
                    if (p == 4)
                    {
                        if ((parameter4 = m_ZarojelezettErtekek.GetErtek(4).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55424));
                        if (parameter4.EgeszErtek < 2000 || parameter4.EgeszErtek > 2040) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55480));
                    }
                    if (p == 5)
                    {
                        if ((parameter5 = m_ZarojelezettErtekek.GetErtek(5).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55518));
                        if (parameter5.EgeszErtek < 0 || parameter5.EgeszErtek > 13) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55572));
                    }
                }

                KontirAEAFunctioImp ksfi;
                ksfi = new KontirAEAFunctioImp();
                ksfi.vseged = vseged;
                // The only difference from KontirAEAFunkcioToken is the fourth argument:
                // afavagyalap is true here.
                return NodeFeliratCsere(Ertek.UjLebegopontosErtek(ksfi.KontirAEAF(parameter0 != null ? parameter0.SzovegErtek : string.Empty, parameter1 != null ? parameter1.SzovegErtek : string.Empty, true, true, parameter2 != null ? parameter2.EgeszErtek : 0, parameter3 != null ? parameter3.EgeszErtek : 0, parameter4 != null ? parameter4.EgeszErtek : 0, parameter5 != null ? parameter5.EgeszErtek : 0)));
            }
        }
    }

    /// <summary>
    /// Third variant, with argument handling matching the other two tokens but with both flags
    /// false.
    /// </summary>
    class KontirABAFunkcioToken : SokParameteresFunkcioToken
    {
        public ValtozoKiertekelesehezseged vseged;
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public KontirABAFunkcioToken(string Nev,int TokenKezdoPozicio,ValtozoKiertekelesehezseged _vseged) : base(Nev,TokenKezdoPozicio)
        {
            vseged=null;
            vseged=_vseged;
        }

        public override Ertek Erteke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Ertek parameter0 = null;
                Ertek parameter1 = null;
                Ertek parameter2 = null;
                Ertek parameter3 = null;
                Ertek parameter4 = null;
                Ertek parameter5 = null;

                for (int p = 0; p < m_ZarojelezettErtekek.ErtekekSzama; p++)
                {
                    Token ferT = m_ZarojelezettErtekek.GetErtek(p);
                    Ertek fer = ferT.Erteke;
                    if (p < 2 && fer.ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55608));
                    if (p == 0) if ((parameter0 = m_ZarojelezettErtekek.GetErtek(p).Erteke).ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55660));
                    if (p == 1) if ((parameter1 = m_ZarojelezettErtekek.GetErtek(p).Erteke).ErtekTipus != EErtekTipus.SzovegErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55716));
                    if (p == 2)
                    {
                        if ((parameter2 = m_ZarojelezettErtekek.GetErtek(2).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55232));
                        if (parameter2.EgeszErtek < 2000 || parameter2.EgeszErtek > 2040) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55290));
                    }
                    if (p == 3)
                    {
                        if ((parameter3 = m_ZarojelezettErtekek.GetErtek(3).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55330));
                        if (parameter3.EgeszErtek < 0 || parameter3.EgeszErtek > 13) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55386));
                    }
                    if (p == 4)
                    {
                        if ((parameter4 = m_ZarojelezettErtekek.GetErtek(4).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55424));
                        if (parameter4.EgeszErtek < 2000 || parameter4.EgeszErtek > 2040) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55480));
                    }
                    if (p == 5)
                    {
                        if ((parameter5 = m_ZarojelezettErtekek.GetErtek(5).Erteke).ErtekTipus != EErtekTipus.EgeszErtek) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55518));
                        if (parameter5.EgeszErtek < 0 || parameter5.EgeszErtek > 13) throw new KifejezesException(this, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(55572));
                    }
                }

                KontirAEAFunctioImp ksfi;
                ksfi = new KontirAEAFunctioImp();
                ksfi.vseged = vseged;
                // Both boolean flags are false. Any date slot the call did not supply is sent as
                // 0.
                return NodeFeliratCsere(Ertek.UjLebegopontosErtek(ksfi.KontirAEAF(parameter0 != null ? parameter0.SzovegErtek : string.Empty, parameter1 != null ? parameter1.SzovegErtek : string.Empty, false, false, parameter2 != null ? parameter2.EgeszErtek : 0, parameter3 != null ? parameter3.EgeszErtek : 0, parameter4 != null ? parameter4.EgeszErtek : 0, parameter5 != null ? parameter5.EgeszErtek : 0)));
            }
        }
    }

#endregion
}
