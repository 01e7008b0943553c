namespace kontirdotnet
{
    /// <summary>
    /// Partnerlista szűrése vevő, szállító szerint (az auditexport a teljes partnerlistát kéri)
    /// </summary>
    public enum vevoszallito
    {
        mindketto = 0,
        vevo = 1,
        szallito = 2
    }
}
