// Stand-in for the cross-promotion service: it has no promotion to offer.
using UnityEngine;

namespace Promo
{
    public static class PromoService
    {
        public static int requests;

        /// <summary>
        /// Whether a promotion is now showing: never, as there is none to offer.
        /// </summary>
        public static bool RequestPromotion()
        {
            requests++;
            Debug.Log("PromoService: promotion requested, none to offer");
            return false;
        }
    }
}
