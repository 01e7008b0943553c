/*
 * Declares what a plugin type must provide: getters for text, size and an identifier, setters for
 * connection, user and company values, and a bool-returning method taking a kontirsav.
 */
namespace kontirdotnetplugin
{
    /// <summary>
    /// Being internal, it is visible only within this assembly.
    /// </summary>
    internal interface PluginInterface
    {
        string GetDescription();

        void SetConnectionString(string ConnectionString);

        double GetWidth();

        double GetHeight();

        string GetMenuName();

        string GetTitleText();

        string GetGUID();

        void SetUserid(int Userid);

        void SetAktidoszakid(int Iid);

        void SetIsDemo(bool IsDemo);

        void SetCegnev(string Cegnev);

        void SetListarakerulocegnev(string Listarakerulocegnev);

        void SetCegadat(kontirdotnet.cegadat cg);

        bool KontirsaveTarolasUtanFuttatottProc(kontirdotnet.kontirsav kadat);
    }
}
