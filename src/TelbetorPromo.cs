using Promo;

/// <summary>
/// Cross-promotion shown at launch. Once locked it stays off for the rest of this run of the app.
/// </summary>
public static class TelbetorPromo
{
    public static bool finished;

    static bool showing = false;

    public static void RequestTelbetorPromo()
    {
        if (finished)
        {
            return;
        }
        showing = PromoService.RequestPromotion();
    }

    public static bool IsTelbetorPromoShowing()
    {
        return showing && !finished;
    }

    public static void LockTelbetorPromo()
    {
        finished = true;
        showing = false;
    }
}
