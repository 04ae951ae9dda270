namespace EventCheckIn.Constants
{
    /// <summary>
    /// Outcome of a data load: Local means data came from the device rather than the server.
    /// </summary>
    public enum DataLoadStatus
    {
        Error,
        Local,
        Empty,
        OK,
        NoNetwork,
        Unauthorized,
        // Both end a flow as Error does: nothing was sent or stored.
        Failed = Error,
        Nothing = Error
    }
}
