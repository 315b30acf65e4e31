// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): the scripts only import the namespace, so it holds one empty type.
namespace GoogleMobileAds.Api
{
    internal class Placeholder
    {
    }
}
