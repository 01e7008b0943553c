/*
 * Debugger whose message and line-break calls do nothing.
 */
namespace KifejezesKiertekeloLib
{
    public class UresDebugger : IDebugger
    {
        public void Soremeles()
        {
        }

        public void Uzenet(string Szoveg)
        {
        }
    }
}
