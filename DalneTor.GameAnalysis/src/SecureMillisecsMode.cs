namespace DalneTor.GameAnalysis
{
    /// <summary>Which SecureMillisecsData generator algorithm to use</summary>
    /// <remarks>IMPORTANT. Each value is persisted. Modify with caution.</remarks>
    public enum SecureMillisecsMode
    {
        /// <summary>No generator needed</summary>
        None = 0,
        /// <summary>Generator: whole milliseconds, 50% +ve, 50% -ve</summary>
        V1 = 1,
        /// <summary>As defined by other members of enum.</summary>
        Max = V1                  
    }
}
