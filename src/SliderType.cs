/// <summary>
/// Labels which of four slider kinds a control adjusts.
/// </summary>
public enum SliderType
{
    Master,
    BGM,
    SFX,
    Counter
}
