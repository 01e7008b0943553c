// Stand-in for the licence server check (signxmlverify): the signed registration list is fetched from the
// maker's licence server and checked. That server cannot be had here, so the check always refuses:
// nothing is fetched and teszt answers 2 (not verified: the company opens in DEMO mode).
namespace kontirdotnet.tools
{
    public class signxmlverify
    {
        public void xmlletoltes()
        {
        }

        public short teszt(ref string errmess, ref int leej)
        {
            errmess = "A regisztráció nem ellenőrizhető! A program DEMO módban működik.";
            leej = 0;
            return 2;
        }
    }
}
