/*
 * Declares the members a plugin type must implement: getters for text, size and identifier values,
 * setters taking host values, and one bool-returning call taking a kontirsav.
 */
using kontirdotnet;
using System;

namespace kontirdotnetplugin
{
    interface PluginInterface
    {
        String GetDescription();
        void SetConnectionString(String ConnectionString);
        double GetWidth();
        double GetHeight();
        String GetMenuName();
        String GetTitleText();
        String GetGUID();
        void SetUserid(int Userid);
        void SetAktidoszakid(int Iid);
        void SetIsDemo(bool IsDemo);
        void SetCegnev(string Cegnev);
        void SetListarakerulocegnev(string Listarakerulocegnev);
        void SetCegadat(kontirdotnet.cegadat cg);
        /// <summary>
        /// The only member that both takes input and returns a result; each implementer decides
        /// what the bool means.
        /// </summary>
        bool KontirsaveTarolasUtanFuttatottProc(kontirsav kadat);



    }
}
