namespace kontirdotnet
{
    public partial class Listaparams
    {
        // az excellista felbontás-szűrői (kontirdataprovider.excellistakieretekel adja tovább a Print_ListaLista_churn-nek)
        public string ftip1;
        public string ftip2;
        public string ftip3;
    }
}
