// A plain stand-in for the Appodeal ad service: it shows no ads, prints what it was asked and
// counts the ads asked for.
namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public static string appKey;
        public static int adTypes;
        public static int adsAskedFor;

        public static void initialize(string appKey, int adTypes)
        {
            Appodeal.appKey = appKey;
            Appodeal.adTypes = adTypes;
            System.Console.WriteLine("Appodeal.initialize(" + appKey + ", " + adTypes + ")");
        }

        public static void show(int adTypes)
        {
            adsAskedFor++;
            System.Console.WriteLine("Appodeal.show(" + adTypes + ")");
        }
    }
}
