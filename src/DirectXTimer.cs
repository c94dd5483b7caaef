/// <summary>
/// Timer Enumerator taken from the SDK.  Used to distinguish between
/// the different types of timers we may implement.
/// </summary>
public enum DirectXTimer {
    /// <summary>
    /// Commands passed to a timer to pick which action or reading is wanted.
    /// </summary>
    Reset, Start, Stop, Advance,
    GetAbsoluteTime, GetApplicationTime, GetElapsedTime
}
