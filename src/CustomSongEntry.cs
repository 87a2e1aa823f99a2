/// <summary>
/// Song choices as integer codes, from DEFAULT at 0 to UNKNOWN at 4.
/// </summary>
public enum CustomSongEntry
{
    DEFAULT = 0,
    TWINKLE = 1,
    JINGLE_BELLS = 2,
    HAPPY_BIRTHDAY = 3,
    UNKNOWN = 4
}
