// Stand-in for the cross-promotion service: it has no promotion to offer.
using UnityEngine;

namespace Promo
{
    public static class PromoService
    {
        /// <summary>
        /// Whether a promotion is now showing: never, as there is none to offer.
        /// </summary>
        public static bool RequestPromotion()
        {
            Debug.Log("PromoService: promotion requested, none to offer");
            return false;
        }
    }
}
