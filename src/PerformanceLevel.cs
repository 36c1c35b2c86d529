/// <summary>
/// Two quality settings: the default one and a low-quality one.
/// </summary>
public enum PerformanceLevel
{
    Default,
    LowQuality,
}
