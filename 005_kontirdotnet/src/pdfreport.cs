namespace kontirdotnet
{
    public class pdfreport
    {
        public const int MaxOszlop = 20;
        public const int MAXSZINT = 10;
        public const double C_SPACE = 0.5;      // cell - cell space
        public const double R_SPACE = 1.5;      // row - row space

    }
}
