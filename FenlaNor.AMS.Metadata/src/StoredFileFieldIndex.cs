/*
 * Bit flags describing stored files: the servers that hold them, encoding options and encoded
 * formats. Each member is a single bit, so values combine with bitwise OR, and 0 means none.
 */
using System;
using System.Reflection;

namespace FenlaNor.AMS.Metadata;

[Flags]
public enum StoredFileServers
{
    None = 0,

    ApplicationServer = 1 << 0,

    /// <summary>
    /// Server kinds occupy separate bytes: the application server is bit 0, video servers are bits
    /// 8–9 and cloud is bits 16–19. For example, ApplicationServer|Cloud2 is 0x20001.
    /// </summary>
    VideoServer = 1 << 8,
    VideoServer2 = 1 << 9,

    Cloud = 1 << 16,
    Cloud2 = 1 << 17,
    Cloud3 = 1 << 18,
    Cloud4 = 1 << 19,
}

[Flags]
public enum StoredFileEncodeFlags
{
    None = 0,

    IgnoreAudio = 1 << 0,
    BlockPreEncodingUpload = 1 << 1,
}

[Flags]
public enum StoredFileEncodedFormat
{
    None = 0,

    // wmv only
    Wmv = 1 << 0,

    // mp4 only
    Mp4_1 = 1 << 9,
    Mp4_2 = 1 << 10,
    Mp4_3 = 1 << 11,
    Mp4_4 = 1 << 12,

    WebM_1 = 1 << 13,
    WebM_2 = 1 << 14,
}
