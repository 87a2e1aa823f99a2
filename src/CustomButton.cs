using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that can pulse its own Image between defaultColor and the same colour at half its
/// opacity to draw the eye, whatever defaultColor is. resetFlash stops the pulse and puts
/// defaultColor back.
/// </summary>
public class CustomButton : MonoBehaviour
{
    public Color defaultColor = Color.white;

    bool flashing = false;
    float flashPeriod = 0.5f;
    float flashTime = 0;

    public void startFlash(float period)
    {
        flashPeriod = period > 0 ? period : 0.5f;
        flashTime = 0;
        flashing = true;
    }

    public void resetFlash()
    {
        flashing = false;
        flashTime = 0;
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.color = defaultColor;
        }
    }

    public bool isFlashing()
    {
        return flashing;
    }

    void Update()
    {
        if (!flashing)
        {
            return;
        }
        Image image = GetComponent<Image>();
        if (image == null)
        {
            return;
        }
        // Unscaled time, so the pulse keeps its pace while the game runs in slow motion.
        flashTime += Time.unscaledDeltaTime;
        float phase = (flashTime % flashPeriod) / flashPeriod;
        // Down to half opacity in the first half of the period, back up in the second.
        float t = phase < 0.5f ? phase * 2f : (1f - phase) * 2f;
        Color light = new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a / 2f);
        image.color = Color.Lerp(defaultColor, light, t);
    }
}
