/// <summary>
/// Parameterless void callback type for reporting that a camera move is complete.
/// </summary>
public delegate void CameraMoveComplete();
