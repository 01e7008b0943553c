namespace kontirdotnet
{
    // A szövegtábla (fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW) más néven hívott alakjai: egyes kontirdataprovider darabok
    // ugyanazokkal az azonosítókkal olvassák a szövegeiket ResourceStrings.Get, StringResources.Table.Get és id.ForditasGetString() alakban.
    internal static class ResourceStrings
    {
        internal static string Get(int id)
        {
            return fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(id);
        }
    }

    internal static partial class StringResources
    {
        internal static class Table
        {
            internal static string Get(int id)
            {
                return fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(id);
            }
        }
    }

    internal static class Forditas
    {
        internal static string ForditasGetString(this int id)
        {
            return fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(id);
        }
    }
}
