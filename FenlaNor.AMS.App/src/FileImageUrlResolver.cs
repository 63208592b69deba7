/*
 * Picks an icon image for a file name from its extension, using a lookup table such as the one
 * GetDictionary returns, with the empty-string key as the fallback.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public class FileImageUrlResolver : ImageUrlResolver
    {
        public static Dictionary<string, string> GetDictionary()
        {
            return new Dictionary<string, string> {
                            { ".pdf", "pdf_icon.png" },
                            { ".mp4", "streamingvideo.png" },
                            { ".docx", "word_icon.png"  },
                            { ".doc", "word_icon.png"  },
                            { ".xlsx", "excel_icon.png" },
                            { ".xls", "excel_icon.png" },
                            { ".edl", "fp_80.png" },
                            { ".fpl", "fp_80.png" },
                            { "", "file_icon.png"}
            };
        }

        public Dictionary<string, string> Dictionary { get; set; }

        public FileImageUrlResolver(Dictionary<string, string> dictionary)
        {
            Dictionary = dictionary;

        }

        public string GetImagePath(string value)
        {
            string extension;

            // The extension is taken from the last dot and lowercased: "Report.Final.PDF" gives
            // ".pdf" and pdf_icon.png, while a name with no dot gives "" and therefore
            // file_icon.png.
            var extensionIndex = value.LastIndexOf('.');

            if (extensionIndex >= 0)
                extension = value.Substring(extensionIndex).ToLowerInvariant();
            else
                extension = "";

            string result;

            if (Dictionary.TryGetValue(extension, out result))
                return result;
            else
                return Dictionary[string.Empty];
        }
    }
}
