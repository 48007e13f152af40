// Stand-in for the AdColony plug-in's ad kinds (an ad service: nothing is shown).
namespace AdColonyAds
{
    public enum AdType { INTERSTITIAL, REWARDED }
}
