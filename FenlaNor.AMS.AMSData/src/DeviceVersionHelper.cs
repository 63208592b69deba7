/*
 * Maps an integer major and minor model number pair to named iPad and iPhone enum members, each of
 * which carries a readable label in a Description attribute. GetIPadVersion and GetIPhoneVersion
 * are independent static lookups. They share no state and both start from Unknown, so any pair
 * they do not recognise comes back as Unknown. Several iPad branches, and one iPhone branch,
 * compute the result by adding an offset to an enum member instead of listing each case. Those
 * results therefore depend on the declaration order of the enums. Many models answer to more than
 * one minor number.
 */
namespace FenlaNor.AMS.AMSData
{
    using ComponentModel = System.ComponentModel;

    /// <summary>
    /// Holds only nested enums and static methods; there is no instance state to set up before
    /// calling the lookups.
    /// </summary>
    public class DeviceVersionHelper
    {
        #region IPadVersion enum

        /// <summary>
        /// Members take implicit sequential values from Unknown = 0, so IPad1 is 1, IPad2Wifi 2,
        /// IPad3Wifi 9, IPadAirWifi 15, IPadMini4 23 and IPadPro1_97 27. GetIPadVersion adds
        /// offsets to these values for majors 2 to 5. Inserting, removing or reordering any member
        /// from Unknown through IPadPro1_97 changes what those branches return, while members added
        /// after that range leave the computed results where they are.
        /// </summary>
        public enum IPadVersion
        {
            [ComponentModel.Description("Unknown device")]
            Unknown,
            [ComponentModel.Description("iPad 1G")]
            IPad1,
            [ComponentModel.Description("iPad 2G WiFi")]
            IPad2Wifi,
            [ComponentModel.Description("iPad 2G GSM")]
            IPad2Gsm,
            [ComponentModel.Description("iPad 2G CDMA")]
            IPad2Cdma,
            /// <summary>
            /// This label is the same text as IPad2Wifi's, so the Description alone cannot tell the
            /// two members apart.
            /// </summary>
            [ComponentModel.Description("iPad 2G WiFi")]
            IPad2WifiEmc2560,
            [ComponentModel.Description("iPad Mini WiFi")]
            IPadMiniWifi,
            [ComponentModel.Description("iPad Mini GSM")]
            IPadMiniGsm,
            [ComponentModel.Description("iPad Mini CDMA")]
            IPadMiniCdma,
            [ComponentModel.Description("iPad 3G WiFi")]
            IPad3Wifi,
            [ComponentModel.Description("iPad 3G CDMA")]
            IPad3Cdma,
            [ComponentModel.Description("iPad 3G GSM")]
            IPad3Gsm,
            [ComponentModel.Description("iPad 4G WiFi")]
            IPad4Wifi,
            [ComponentModel.Description("iPad 4G GSM")]
            IPad4Gsm,
            [ComponentModel.Description("iPad 4G CDMA")]
            IPad4Cdma,
            [ComponentModel.Description("iPad Air WiFi")]
            IPadAirWifi,
            [ComponentModel.Description("iPad Air GSM")]
            IPadAirGsm,
            [ComponentModel.Description("iPad Air CDMA")]
            IPadAirCdma,
            [ComponentModel.Description("iPad Mini 2G WiFi")]
            IPadMini2GWiFi,
            [ComponentModel.Description("iPad Mini 2G Cellular")]
            IPadMini2GCellular,
            [ComponentModel.Description("iPad Mini 3")]
            IPadMini3,
            [ComponentModel.Description("iPad Mini 3 Wifi")]
            IPadMini3Wifi,
            [ComponentModel.Description("iPad Mini 3 Wifi & LTE")]
            IPadMini3Lte,
            [ComponentModel.Description("iPad Mini 4")]
            IPadMini4,
            [ComponentModel.Description("iPad Mini 4 Cellular")]
            IPadMini4Cellular,
            [ComponentModel.Description("iPad Air 2 WiFi")]
            IPadAir2Wifi,
            [ComponentModel.Description("iPad Air 2 Cellular")]
            IPadAir2Cellular,
            /// <summary>
            /// The escaped quote puts a literal inch mark into the label text.
            /// </summary>
            [ComponentModel.Description("iPad Pro 9.7\"")]
            IPadPro1_97,
            [ComponentModel.Description("iPad Pro 9.7\" Cellular")]
            IPadPro1_97Cellular,
            [ComponentModel.Description("iPad Pro 12.9\"")]
            IPadPro1_129,
            [ComponentModel.Description("iPad Pro 12.9\" Cellular")]
            IPadPro1_129Cellular,
            [ComponentModel.Description("iPad 5")]
            IPad5,
            [ComponentModel.Description("iPad 5 Cellular")]
            IPad5Cellular,
            [ComponentModel.Description("iPad Pro 12.9\" 2nd Gen")]
            IPadPro1_1292ndGen,
            [ComponentModel.Description("iPad Pro 12.9\" Cellular 2nd Gen")]
            IPadPro1_129Cellular2ndGen,
            [ComponentModel.Description("iPad Pro 10.5\" Cellular 2nd Gen")]
            IPadPro1_105Cellular2ndGen,
            [ComponentModel.Description("iPad Pro 10.5\" 2nd Gen")]
            IPadPro1_1052ndGen,
            [ComponentModel.Description("iPad 6")]
            IPad6,
            [ComponentModel.Description("iPad 6 Cellular")]
            IPad6Cellular,
            [ComponentModel.Description("iPad 7")]
            IPad7,
            [ComponentModel.Description("iPad 7 Cellular")]
            IPad7Cellular,
            [ComponentModel.Description("iPad Pro 11\" 1st Gen")]
            IPadPro_111stGen,
            [ComponentModel.Description("iPad Pro 11\" Cellular 1st Gen")]
            IPadPro_11Cellular1stGen,
            [ComponentModel.Description("iPad Pro 11\" 2nd Gen")]
            IPadPro_112ndGen,
            [ComponentModel.Description("iPad Pro 11\" Cellular 2nd Gen")]
            IPadPro_11Cellular2ndGen,
            [ComponentModel.Description("iPad Pro 12.9\" 3rd Gen")]
            IPadPro_1293rdGen,
            [ComponentModel.Description("iPad Pro 12.9\" Cellular 3rd Gen")]
            IPadPro_129Cellular3rdGen,
            [ComponentModel.Description("iPad Pro 12.9\" 4th Gen")]
            IPadPro_1294thGen,
            [ComponentModel.Description("iPad Pro 12.9\" Cellular 4th Gen")]
            IPadPro_129Cellular4thGen,
            [ComponentModel.Description("iPad Mini 5th Gen")]
            IPadMini_5thGen,
            [ComponentModel.Description("iPad Mini Cellular 5th Gen")]
            IPadMini_Cellular5thGen,
            [ComponentModel.Description("iPad Air 3rd Gen")]
            IPadAir_3rdGen,
            [ComponentModel.Description("iPad Air Cellular 3rd Gen")]
            IPadAir_Cellular3rdGen,
            [ComponentModel.Description("iPad 8th Gen")]
            IPad_8thGen,
            [ComponentModel.Description("iPad Cellular 8th Gen")]
            IPad_Cellular8thGen,
            [ComponentModel.Description("iPad 9th Gen")]
            IPad_9thGen,
            [ComponentModel.Description("iPad Cellular 9th Gen")]
            IPad_Cellular9thGen,
            [ComponentModel.Description("iPad Air 4th Gen")]
            IPadAir_4thGen,
            [ComponentModel.Description("iPad Air Cellular 4th Gen")]
            IPadAir_Cellular4thGen,
            [ComponentModel.Description("iPad Pro 11\" 3rd Gen")]
            IPadPro_113rdGen,
            [ComponentModel.Description("iPad Pro 11\" Cellular 3rd Gen")]
            IPadPro_11Cellular3rdGen,
            [ComponentModel.Description("iPad Pro 12.9\" 5th Gen")]
            IPadPro_1295thGen,
            [ComponentModel.Description("iPad Pro 12.9\" Cellular 5th Gen")]
            IPadPro_129Cellular5thGen,
            [ComponentModel.Description("iPad Mini 6th Gen")]
            IPadMini_6thGen,
            [ComponentModel.Description("iPad Mini Cellular 6th Gen")]
            IPadMini_Cellular6thGen,
            [ComponentModel.Description("iPadPro 11 inch 4th Gen")]
            IPadPro_114thGen,
            [ComponentModel.Description("iPadPro 12.9\" 6th Gen")]
            IPadPro_1296thGen
        }

        #endregion

        #region PhoneType enum

        /// <summary>
        /// Values are implicit and sequential from Unknown = 0, so IPhone5Gsm is 7, IPhone5Cdma 8,
        /// IPhone5CCdma 9 and IPhone5CGsm 10. GetIPhoneVersion computes those four by offset, so
        /// every member from Unknown through IPhone5CGsm must keep its position. Every later member
        /// is assigned by name.
        /// </summary>
        public enum PhoneType
        {
            [ComponentModel.Description("Unknown device")]
            Unknown,
            [ComponentModel.Description("iPhone 1G")]
            IPhone1G,
            [ComponentModel.Description("iPhone 3G")]
            IPhone3G,
            [ComponentModel.Description("iPhone 3GS")]
            IPhone3Gs,
            [ComponentModel.Description("iPhone 4 GSM")]
            IPhone4Gsm,
            [ComponentModel.Description("iPhone 4 CDMA")]
            IPhone4Cdma,
            [ComponentModel.Description("iPhone 4S")]
            IPhone4S,
            [ComponentModel.Description("iPhone 5 GSM")]
            IPhone5Gsm,
            [ComponentModel.Description("iPhone 5 CDMA")]
            IPhone5Cdma,
            [ComponentModel.Description("iPhone 5C CDMA")]
            IPhone5CCdma,
            [ComponentModel.Description("iPhone 5C GSM")]
            IPhone5CGsm,
            [ComponentModel.Description("iPhone 5S CDMA")]
            IPhone5SCdma,
            [ComponentModel.Description("iPhone 5S GSM")]
            IPhone5SGsm,
            [ComponentModel.Description("iPhone 6")]
            IPhone6,
            [ComponentModel.Description("iPhone 6 Plus")]
            IPhone6Plus,
            [ComponentModel.Description("iPhone 6S")]
            IPhone6S,
            [ComponentModel.Description("iPhone 6S Plus")]
            IPhone6SPlus,
            [ComponentModel.Description("iPhone SE")]
            IPhoneSE,
            [ComponentModel.Description("iPhone 7")]
            IPhone7,
            [ComponentModel.Description("iPhone 7 Plus")]
            IPhone7Plus,
            [ComponentModel.Description("iPhone 8")]
            IPhone8,
            [ComponentModel.Description("iPhone 8 Plus")]
            IPhone8Plus,
            [ComponentModel.Description("iPhone X")]
            IPhoneX,
            [ComponentModel.Description("iPhone XS")]
            IPhoneXS,
            [ComponentModel.Description("iPhone XS Max")]
            IPhoneXSMax,
            [ComponentModel.Description("iPhone XR")]
            IPhoneXR,
            [ComponentModel.Description("iPhone 11")]
            IPhone11,
            [ComponentModel.Description("iPhone 11 Pro")]
            IPhone11Pro,
            [ComponentModel.Description("iPhone 11 Pro Max")]
            IPhone11ProMax,
            [ComponentModel.Description("iPhone SE 2nd Gen")]
            iPhoneSE2ndGen,
            [ComponentModel.Description("iPhone 12 Mini")]
            iPhone12Mini,
            [ComponentModel.Description("iPhone 12")]
            iPhone12,
            [ComponentModel.Description("iPhone 12 Pro")]
            iPhone12Pro,
            [ComponentModel.Description("iPhone 12 Pro Max")]
            iPhone12ProMax,
            [ComponentModel.Description("iPhone 13 Pro")]
            iPhone13Pro,
            [ComponentModel.Description("iPhone 13 Pro Max")]
            iPhone13ProMax,
            [ComponentModel.Description("iPhone 13 Mini")]
            iPhone13Mini,
            [ComponentModel.Description("iPhone 13")]
            iPhone13,
            [ComponentModel.Description("iPhone SE 3rd Gen")]
            iPhoneSE3rdGen,
            [ComponentModel.Description("iPhone 14")]
            iPhone14,
            [ComponentModel.Description("iPhone 14 Plus")]
            iPhone14Plus,
            [ComponentModel.Description("iPhone 14 Pro")]
            iPhone14Pro,
            [ComponentModel.Description("iPhone 14 Pro Max")]
            iPhone14ProMax
        }

        #endregion

        /// <summary>
        /// Returns Unknown for any major outside 1 to 8 and 11 to 14, including 9, 10, zero and
        /// negatives. Majors 2 to 5 compute the member arithmetically with no bounds check. Majors
        /// 6 to 8 and 11 to 14 use explicit minor tables, where an unlisted minor leaves the
        /// initial Unknown in place.
        /// </summary>
        public static IPadVersion GetIPadVersion(int majorVersion, int minorVersion)
        {
            // This is the value returned whenever an inner switch matches no minor, because those
            // switches only break in their default or have no default at all.
            IPadVersion type = IPadVersion.Unknown;

            switch (majorVersion)
            {
                case 1:
                    {
                        // Major 1 ignores the minor number entirely, so every minor maps to IPad1.
                        type = IPadVersion.IPad1;
                        break;
                    }
                case 2:
                    {
                        // Because majorVersion is 2 here, this evaluates to minorVersion + 1.
                        // Minor 1 gives 2 (IPad2Wifi), 2 gives IPad2Gsm, 3 gives IPad2Cdma, 4
                        // gives IPad2WifiEmc2560, and 5 to 7 reach the three IPadMini members.
                        // Nothing limits the range, so minor 0 yields IPad1, minor 8 yields
                        // IPad3Wifi, and a large enough minor yields an IPadVersion value with no
                        // named member.
                        type = IPadVersion.Unknown + majorVersion - 1 + minorVersion;
                        break;
                    }
                case 3:
                    {
                        // IPad3Wifi is 9, so minors 1 to 3 give IPad3Wifi, IPad3Cdma and IPad3Gsm,
                        // and minors 4 to 6 run on into IPad4Wifi, IPad4Gsm and IPad4Cdma. This
                        // works only while the iPad 3 and iPad 4 members stay consecutive in that
                        // order.
                        type = IPadVersion.IPad3Wifi + minorVersion - 1;
                        break;
                    }
                case 4:
                    {
                        // IPadAirWifi is 15. Minors 1 to 3 give the three Air members, 4 and 5 the
                        // Mini 2G pair, and 6 to 8 the three Mini 3 members. Minor 9 gives
                        // IPadMini4, since 15 + 9 - 1 = 23.
                        type = IPadVersion.IPadAirWifi + minorVersion - 1;
                        break;
                    }
                case 5:
                    {
                        // IPadMini4 is 23. Minor 1 gives IPadMini4, 2 gives IPadMini4Cellular, 3
                        // and 4 give the Air 2 pair, and minor 5 lands on IPadPro1_97 because 23 +
                        // 5 - 1 = 27.
                        type = IPadVersion.IPadMini4 + minorVersion - 1;
                        break;
                    }
                case 6:
                    {
                        // From here on the minor numbers are not contiguous, so each known minor
                        // is listed by name. Unlisted minors, such as 1, 2, 5 or 9 here, keep
                        // Unknown.
                        switch (minorVersion)
                        {
                            case 3:
                                type = IPadVersion.IPadPro1_97;
                                break;
                            case 4:
                                type = IPadVersion.IPadPro1_97Cellular;
                                break;
                            case 7:
                                type = IPadVersion.IPadPro1_129;
                                break;
                            case 8:
                                type = IPadVersion.IPadPro1_129Cellular;
                                break;
                            case 11:
                                type = IPadVersion.IPad5;
                                break;
                            case 12:
                                type = IPadVersion.IPad5Cellular;
                                break;
                        }
                        break;
                    }
                case 7:
                    {
                        // Minors 7 to 10 are not listed, so they return Unknown; 11 and 12 skip
                        // ahead to the iPad 7 pair.
                        switch (minorVersion)
                        {
                            case 1:
                                type = IPadVersion.IPadPro1_1292ndGen;
                                break;
                            case 2:
                                type = IPadVersion.IPadPro1_129Cellular2ndGen;
                                break;
                            case 3:
                                type = IPadVersion.IPadPro1_1052ndGen;
                                break;
                            case 4:
                                type = IPadVersion.IPadPro1_105Cellular2ndGen;
                                break;
                            case 5:
                                type = IPadVersion.IPad6;
                                break;
                            case 6:
                                type = IPadVersion.IPad6Cellular;
                                break;
                            case 11:
                                type = IPadVersion.IPad7;
                                break;
                            case 12:
                                type = IPadVersion.IPad7Cellular;
                                break;
                        }
                        break;
                    }
                case 8:
                    {
                        switch (minorVersion)
                        {
                            // Here two minors usually map to one model, for example 1 and 2 both
                            // give IPadPro_111stGen, while 9 to 12 each map to a different model.
                            case 1:
                                type = IPadVersion.IPadPro_111stGen;
                                break;
                            case 2:
                                type = IPadVersion.IPadPro_111stGen;
                                break;
                            case 3:
                                type = IPadVersion.IPadPro_11Cellular1stGen;
                                break;
                            case 4:
                                type = IPadVersion.IPadPro_11Cellular1stGen;
                                break;
                            case 5:
                                type = IPadVersion.IPadPro_1293rdGen;
                                break;
                            case 6:
                                type = IPadVersion.IPadPro_1293rdGen;
                                break;
                            case 7:
                                type = IPadVersion.IPadPro_129Cellular3rdGen;
                                break;
                            case 8:
                                type = IPadVersion.IPadPro_129Cellular3rdGen;
                                break;
                            case 9:
                                type = IPadVersion.IPadPro_112ndGen;
                                break;
                            case 10:
                                type = IPadVersion.IPadPro_11Cellular2ndGen;
                                break;
                            case 11:
                                type = IPadVersion.IPadPro_1294thGen;
                                break;
                            case 12:
                                type = IPadVersion.IPadPro_129Cellular4thGen;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case 11:
                    {
                        // Minor 5 is not listed and returns Unknown; 6 and 7 give the 8th Gen
                        // pair.
                        switch (minorVersion)
                        {
                            case 1:
                                type = IPadVersion.IPadMini_5thGen;
                                break;
                            case 2:
                                type = IPadVersion.IPadMini_Cellular5thGen;
                                break;
                            case 3:
                                type = IPadVersion.IPadAir_3rdGen;
                                break;
                            case 4:
                                type = IPadVersion.IPadAir_Cellular3rdGen;
                                break;
                            case 6:
                                type = IPadVersion.IPad_8thGen;
                                break;
                            case 7:
                                type = IPadVersion.IPad_Cellular8thGen;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case 12:
                    {
                        // Only minors 1 and 2 are recognised for major 12.
                        switch (minorVersion)
                        {
                            case 1:
                                type = IPadVersion.IPad_9thGen;
                                break;
                            case 2:
                                type = IPadVersion.IPad_Cellular9thGen;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case 13:
                    {
                        // Minor 3 is absent. Minors 4 to 11 map in pairs to the Pro 11 and Pro
                        // 12.9 Wi-Fi and Cellular members.
                        switch (minorVersion)
                        {
                            case 1:
                                type = IPadVersion.IPadAir_4thGen;
                                break;
                            case 2:
                                type = IPadVersion.IPadAir_Cellular4thGen;
                                break;
                            case 4:
                                type = IPadVersion.IPadPro_113rdGen;
                                break;
                            case 5:
                                type = IPadVersion.IPadPro_113rdGen;
                                break;
                            case 6:
                                type = IPadVersion.IPadPro_11Cellular3rdGen;
                                break;
                            case 7:
                                type = IPadVersion.IPadPro_11Cellular3rdGen;
                                break;
                            case 8:
                                type = IPadVersion.IPadPro_1295thGen;
                                break;
                            case 9:
                                type = IPadVersion.IPadPro_1295thGen;
                                break;
                            case 10:
                                type = IPadVersion.IPadPro_129Cellular5thGen;
                                break;
                            case 11:
                                type = IPadVersion.IPadPro_129Cellular5thGen;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case 14:
                    {
                        // Minors 3 to 6 map in pairs to the two Pro members, which have no
                        // separate Cellular entries in IPadVersion.
                        switch (minorVersion)
                        {
                            case 1:
                                type = IPadVersion.IPadMini_6thGen;
                                break;
                            case 2:
                                type = IPadVersion.IPadMini_Cellular6thGen;
                                break;
                            case 3:
                                type = IPadVersion.IPadPro_114thGen;
                                break;
                            case 4:
                                type = IPadVersion.IPadPro_114thGen;
                                break;
                            case 5:
                                type = IPadVersion.IPadPro_1296thGen;
                                break;
                            case 6:
                                type = IPadVersion.IPadPro_1296thGen;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                default:
                    {
                        // Handles majors with no table, such as 9, 10 or anything above 14. The
                        // value is already Unknown at this point, so the assignment only makes the
                        // case explicit.
                        type = IPadVersion.Unknown;
                        break;
                    }
            }

            return type;
        }

        /// <summary>
        /// Unlike GetIPadVersion, the outer switch has no default, so any major outside 1 to 15
        /// skips every case and returns the initial Unknown. Only the major 5 branch uses offset
        /// arithmetic, and its case labels limit the minor range first; every other branch names
        /// its result explicitly.
        /// </summary>
        public static PhoneType GetIPhoneVersion(int majorVersion, int minorVersion)
        {
            PhoneType type = PhoneType.Unknown;

            switch (majorVersion)
            {
                case 1:
                    // Major 1 distinguishes two models by minor; any other minor stays Unknown.
                    switch (minorVersion)
                    {
                        case 1:
                            type = PhoneType.IPhone1G;
                            break;
                        case 2:
                            type = PhoneType.IPhone3G;
                            break;
                    }
                    break;
                case 2:
                    // Only minor 1 is recognised, and any other minor stays Unknown; major 4 below
                    // follows the same rule.
                    if (minorVersion == 1)
                    {
                        type = PhoneType.IPhone3Gs;
                    }
                    break;
                case 3:
                    switch (minorVersion)
                    {
                        // The empty case label falls through, so minors 1 and 2 both give
                        // IPhone4Gsm.
                        case 1:
                        case 2:
                            type = PhoneType.IPhone4Gsm;
                            break;

                        case 3:
                            type = PhoneType.IPhone4Cdma;
                            break;

                        default:
                            break;
                    }
                    break;
                case 4:
                    if (minorVersion == 1)
                    {
                        type = PhoneType.IPhone4S;
                    }
                    break;
                case 5:
                    switch (minorVersion)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            // The case labels limit the minor to 1 to 4, so the result is 7 +
                            // minor - 1, that is 7 to 10. Minor 1 gives IPhone5Gsm, 2 gives
                            // IPhone5Cdma, 3 gives IPhone5CCdma and 4 gives IPhone5CGsm.
                            type = PhoneType.Unknown + 7 + minorVersion - 1;
                            break;
                        default:
                            break;
                    }
                    break;

                case 6:
                    switch (minorVersion)
                    {
                        case 1:
                            type = PhoneType.IPhone5SGsm;
                            break;
                        case 2:
                            type = PhoneType.IPhone5SCdma;
                            break;

                        default:
                            break;
                    }
                    break;

                case 7:
                    switch (minorVersion)
                    {
                        // Minor 1 gives the Plus model and 2 the standard one, the reverse of the
                        // major 8 order, where 1 is IPhone6S and 2 is IPhone6SPlus.
                        case 1:
                            type = PhoneType.IPhone6Plus;
                            break;
                        case 2:
                            type = PhoneType.IPhone6;
                            break;

                        default:
                            break;
                    }
                    break;

                case 8:
                    switch (minorVersion)
                    {
                        case 1:
                            type = PhoneType.IPhone6S;
                            break;

                        case 2:
                            type = PhoneType.IPhone6SPlus;
                            break;

                        // Minors 3 and 4 both give IPhoneSE.
                        case 3:
                        case 4:
                            type = PhoneType.IPhoneSE;
                            break;
                        default:
                            break;
                    }
                    break;
                case 9:
                    switch (minorVersion)
                    {
                        // Odd and even minors alternate: 1 and 3 give IPhone7, and 2 and 4 give
                        // IPhone7Plus.
                        case 1:
                        case 3:
                            type = PhoneType.IPhone7;
                            break;

                        case 2:
                        case 4:
                            type = PhoneType.IPhone7Plus;
                            break;
                        default:
                            break;
                    }
                    break;
                case 10:
                    switch (minorVersion)
                    {
                        // Each model answers to two minors three apart: 1 and 4 give IPhone8, 2
                        // and 5 give IPhone8Plus, and 3 and 6 give IPhoneX.
                        case 1:
                        case 4:
                            type = PhoneType.IPhone8;
                            break;

                        case 2:
                        case 5:
                            type = PhoneType.IPhone8Plus;
                            break;
                        case 3:
                        case 6:
                            type = PhoneType.IPhoneX;
                            break;
                        default:
                            break;
                    }
                    break;
                case 11:
                    switch (minorVersion)
                    {
                        // Only the even minors 2, 4, 6 and 8 are recognised, and 4 and 6 share
                        // IPhoneXSMax. Odd minors return Unknown.
                        case 2:
                            type = PhoneType.IPhoneXS;
                            break;

                        case 4:
                        case 6:
                            type = PhoneType.IPhoneXSMax;
                            break;
                        case 8:
                            type = PhoneType.IPhoneXR;
                            break;
                        default:
                            break;
                    }
                    break;
                case 12:
                    switch (minorVersion)
                    {
                        // Minors 2 and 4 only break without assigning, so they return Unknown just
                        // as any unlisted minor does, since this switch has no default.
                        case 2:
                        case 4:
                            break;
                        case 1:
                            type = PhoneType.IPhone11;
                            break;
                        case 3:
                            type = PhoneType.IPhone11Pro;
                            break;
                        case 5:
                            type = PhoneType.IPhone11ProMax;
                            break;
                        case 8:
                            type = PhoneType.iPhoneSE2ndGen;
                            break;
                    }
                    break;
                case 13:
                    switch (minorVersion)
                    {
                        // Minors 1 to 4 map one to one; any other minor stays Unknown.
                        case 1:
                            type = PhoneType.iPhone12Mini;
                            break;

                        case 2:
                            type = PhoneType.iPhone12;
                            break;

                        case 3:
                            type = PhoneType.iPhone12Pro;
                            break;

                        case 4:
                            type = PhoneType.iPhone12ProMax;
                            break;

                    }
                    break;
                case 14:
                    switch (minorVersion)
                    {
                        // The cases are not in numeric order. Minor 1 is absent and returns
                        // Unknown, 5 gives iPhone13, and 2 to 4 give the Pro, Pro Max and Mini.
                        // Minors 6 to 8 give SE 3rd Gen, iPhone14 and 14 Plus.
                        case 5:
                            type = PhoneType.iPhone13;
                            break;

                        case 2:
                            type = PhoneType.iPhone13Pro;
                            break;
                        case 3:
                            type = PhoneType.iPhone13ProMax;
                            break;

                        case 4:
                            type = PhoneType.iPhone13Mini;
                            break;

                        case 6:
                            type = PhoneType.iPhoneSE3rdGen;
                            break;

                        case 7:
                            type = PhoneType.iPhone14;
                            break;

                        case 8:
                            type = PhoneType.iPhone14Plus;
                            break;
                    }
                    break;
                case 15:
                    // Only minors 2 and 3 are recognised for major 15.
                    switch(minorVersion)
                    {
                        case 2:
                            type = PhoneType.iPhone14Pro;
                            break;
                        case 3:
                            type = PhoneType.iPhone14ProMax;
                            break;
                    }
                    break;
            }
            // A pair that falls through every branch still holds the initial Unknown here.
            return type;
        }
    }
}
