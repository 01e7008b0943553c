using System;

namespace kontirdotnet
{
    // A PDF lista egy tételének kerete (kontirdataprovider.NAVEllista): a tétel feldolgozása a using blokkjában fut; nincs mit elengednie.
    public sealed class PdfItem : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
