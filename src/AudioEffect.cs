/// <summary>
/// The sound effects; each plays the clip of its own name in Resources/Audio.
/// </summary>
public enum AudioEffect
{
    btn_color,
    btn_wall,
}
