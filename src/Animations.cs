/// <summary>
/// Parameterless void callback type for signalling that an animation has ended.
/// </summary>
public delegate void AnimationEndFunction();
