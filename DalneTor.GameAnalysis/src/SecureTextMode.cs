namespace DalneTor.GameAnalysis
{
    /// <summary>Which RandomTextData generator algorithm to use.</summary>
    /// <remarks>IMPORTANT. Each value is persisted. Modify with caution.</remarks>
    public enum SecureTextMode
    {
        /// <summary>No generator needed</summary>
        None = 0,
        /// <summary>Generator v1</summary>
        V1 = 1,
        /// <summary>As defined by other members of enum.</summary>
        Max = V1                 
    }
}
