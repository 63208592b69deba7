namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Format of the row data of an XML export; the number is written in the "f" attributes.
    /// </summary>
    public enum XmlExportDataFormat
    {
        /// <summary>Not known (yet).</summary>
        None = 0,
        /// <summary>Rows as "r" elements holding the changed cells as "d" elements.</summary>
        V1 = 1,
        /// <summary>Binary rows in base64 content: the index of each changed cell, then its value.</summary>
        V2 = 2,
        /// <summary>Binary rows in base64 content: a bit mask of changed cells, then their values or deltas.</summary>
        V3 = 3,
        /// <summary>As V3, with the binary content written in Ascii85.</summary>
        V4 = 4,

        /// <summary>The format that writes each changed cell with its column index.</summary>
        Indexed = V2,
        /// <summary>The format whose binary content is written in Ascii85.</summary>
        ASCII85 = V4
    }
}
