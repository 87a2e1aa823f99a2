// Stand-in for the Heyzap ad mediation SDK: prints what it is asked to do.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void ShowMediationTestSuite()
        {
            Debug.Log("HeyzapAds: mediation test suite shown");
        }

        public static void ResumeExpensiveWork()
        {
            Debug.Log("HeyzapAds: expensive work resumed");
        }

        public static void PauseExpensiveWork()
        {
            Debug.Log("HeyzapAds: expensive work paused");
        }
    }
}
