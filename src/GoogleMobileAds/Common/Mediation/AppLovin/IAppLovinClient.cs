/*
 * Contract for an AppLovin mediation client that has a parameterless Initialize.
 */
namespace GoogleMobileAds.Common.Mediation.AppLovin
{
    public interface IAppLovinClient
    {
        void Initialize();
    }
}
