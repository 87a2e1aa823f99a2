/// <summary>
/// Sound effect ids numbered 0 to 18; ShopController plays BUTTON and BUTTON_LOCKED from this list.
/// </summary>
public enum CustomSoundEntry
{
    HOP = 0,
    BUTTON = 1,
    BONUS = 2,
    COLORCHANGE = 3,
    INTRO_2 = 4,
    FAIL = 5,
    RUBY_CRUSH = 6,
    RUBY_COLLECT = 7,
    GIFT_OPEN = 8,
    GEMS = 9,
    BUTTON_LOCKED = 10,
    BUTTON_FEATURE = 11,
    INTRO = 12,
    BONUS_PROGRESS = 13,
    SHARE = 14,
    BUTTON_FEATURE_2 = 15,
    TILES_GROW_1 = 16,
    BUTTON_2 = 17,
    LETTER_COLLECT = 18
}
