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
        OK
    }
}
