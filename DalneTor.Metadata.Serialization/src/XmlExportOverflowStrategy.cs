namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// What to do with a string or binary value longer than its column's metadata length.
    /// </summary>
    public enum XmlExportOverflowStrategy
    {
        /// <summary>Throw an exception.</summary>
        ThrowException = 0,
        /// <summary>Cut the value to the column length.</summary>
        Truncate,
        /// <summary>Keep the value as it is.</summary>
        Ignore,
        /// <summary>Leave out the row that holds the value when reading; throw when writing.</summary>
        Skip,

        /// <summary>Same as ThrowException.</summary>
        Throw = ThrowException
    }
}
