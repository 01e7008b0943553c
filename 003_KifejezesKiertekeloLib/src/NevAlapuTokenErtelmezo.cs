/*
 * Reads a name made of letters, including Hungarian accented ones, digits and underscores, then
 * lets a subclass's NevErtekeles decide which token that name is. The scan works on a local copy
 * of the position. It writes the copy back only when NevErtekeles returns a token, so a rejected
 * name leaves the caller's position untouched.
 */
using System;

namespace KifejezesKiertekeloLib
{
     public abstract class NevAlapuTokenErtelmezo : ITokenErtelmezo
     {

         private static string m_MagyarBetuk = "áéíóöőüúűÁÉÍÓÖŐÜÚŰ";

         abstract public Token NevErtekeles(string Nev, int Kezdopozicio);

         public Token Ertelmezes(string Kifejezes, ref int Kezdopozicio, bool OperandusKell)
         {
             // A name must start with a letter; a digit or underscore at the position yields null.
             if ((Kifejezes[Kezdopozicio] < 'a' || Kifejezes[Kezdopozicio] > 'z')
                     && (Kifejezes[Kezdopozicio] < 'A' || Kifejezes[Kezdopozicio] > 'Z')
                     && m_MagyarBetuk.IndexOf(Kifejezes[Kezdopozicio]) < 0)
                 return null;
             if (!OperandusKell)
                 return null;
             string Nev = "";
             int KezdopozicioLocal = Kezdopozicio;
             while (KezdopozicioLocal < Kifejezes.Length && (!((Kifejezes[KezdopozicioLocal] < 'a' || Kifejezes[KezdopozicioLocal] > 'z')
                     && (Kifejezes[KezdopozicioLocal] < 'A' || Kifejezes[KezdopozicioLocal] > 'Z')
                     && (Kifejezes[KezdopozicioLocal] < '0' || Kifejezes[KezdopozicioLocal] > '9')
                     && m_MagyarBetuk.IndexOf(Kifejezes[KezdopozicioLocal]) < 0) || Kifejezes[KezdopozicioLocal] == '_'))
                 Nev += Kifejezes[KezdopozicioLocal++];
             // The subclass receives the name's start index, not its end.
             Token t = NevErtekeles(Nev, Kezdopozicio);
             if (t == null)
                 return null;
             Kezdopozicio = KezdopozicioLocal;
             return t;
         }

         virtual public int Prioritas { get { return 0; } }
     }
}
