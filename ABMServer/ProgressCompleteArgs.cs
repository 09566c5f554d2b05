using System;

namespace ABMServer
{
    /// <summary>
    /// Sent with CompleteHandler when an operation has finished.
    /// </summary>
    [Serializable]
    public class ProgressCompleteArgs : EventArgs
    {
    }
}
