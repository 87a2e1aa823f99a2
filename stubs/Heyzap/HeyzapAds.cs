// Stand-in for the Heyzap ad mediation SDK: keeps what it is asked to do and prints it.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static int testSuiteShown;
        public static bool expensiveWorkPaused;

        public static void ShowMediationTestSuite()
        {
            testSuiteShown++;
            Debug.Log("HeyzapAds: mediation test suite shown");
        }

        public static void ResumeExpensiveWork()
        {
            expensiveWorkPaused = false;
            Debug.Log("HeyzapAds: expensive work resumed");
        }

        public static void PauseExpensiveWork()
        {
            expensiveWorkPaused = true;
            Debug.Log("HeyzapAds: expensive work paused");
        }
    }
}
