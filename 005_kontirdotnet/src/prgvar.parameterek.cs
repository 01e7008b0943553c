using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class prgvar
    {
        // A kódmezők (AfagyujtoTextBox) megengedett karakterei: "N" maszknál csak számjegy, különben betű és számjegy.
        public static string szamok = "0123456789";
        public static string betuszamok = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

        // Nyomkövető napló (idoszakok, idoszakpopup): egy sor a program mappájában lévő kontirdotnet.log végére.
        public static void WriteLog(string uzenet, [CallerMemberName] string hivo = "", [CallerFilePath] string fajl = "")
        {
            try
            {
                File.AppendAllText(AbsPath() + "kontirdotnet.log", DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss") + " " + Path.GetFileNameWithoutExtension(fajl) + "." + hivo + ": " + uzenet + Environment.NewLine);
            }
            catch (IOException) { }
        }
    }
}
