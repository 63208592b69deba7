/*
 * Holds one sore spot as a body area and a laterality, and turns each of those enum values into
 * display text. The two static converters map each listed value to a fixed label and throw
 * InvalidOperationException for any other value, so a new enum member needs a matching case here
 * before it can be shown.
 */
using System;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.App
{
    public sealed class Soreness
    {
        public BodyArea BodyArea { get; set; }
        public CodeId_InjuryLaterality Laterality { get; set; }

        /// <summary>
        /// A new instance starts as BodyArea.Unspecified with laterality Unknown, so both
        /// converters succeed on it without any further setup.
        /// </summary>
        public Soreness()
        {
            BodyArea = BodyArea.Unspecified;
            Laterality = CodeId_InjuryLaterality.Unknown;
        }

        /// <summary>
        /// Each label is a code letter, a colon and the area name, for example Knee gives "K: Knee"
        /// and Lower_Leg gives "Q: Lower Leg", so the letter is not always the area's initial.
        /// </summary>
        public static string BodyAreaToString(BodyArea value)
        {
            switch (value)
            {
                case BodyArea.Ankle:
                    return "A: Ankle";
                case BodyArea.Pelvis_Buttock:
                    return "B: Pelvis/Buttock";
                case BodyArea.Chest:
                    return "C: Chest";
                case BodyArea.Thoracic_Spine:
                    return "D: Thoracic Spine";
                case BodyArea.Elbow:
                    return "E: Elbow";
                case BodyArea.Foot:
                    return "F: Foot";
                case BodyArea.Hip_and_Groin:
                    return "G: Hip and Groin";
                case BodyArea.Head:
                    return "H: Head";
                case BodyArea.Knee:
                    return "K: Knee";
                case BodyArea.Lumbar_Spine:
                    return "L: Lumbar Spine";
                case BodyArea.Medical:
                    return "M: Medical";
                case BodyArea.Neck:
                    return "N: Neck";
                case BodyArea.Trunk_and_Abdominal:
                    return "O: Trunk and Abdominal";
                case BodyArea.Lower_Leg:
                    return "Q: Lower Leg";
                case BodyArea.Forearm:
                    return "R: Forearm";
                case BodyArea.Shoulder:
                    return "S: Shoulder";
                case BodyArea.Thigh:
                    return "T: Thigh";
                case BodyArea.Upper_Arm:
                    return "U: Upper Arm";
                case BodyArea.Wrist:
                    return "W: Wrist";
                case BodyArea.Unspecified:
                    return "X: Unspecified";
                // Reached only for a value without a case, such as a number cast to the enum that
                // matches no member.
                default:
                    throw new InvalidOperationException("Missing Laterality Value: " + value.ToString());
            }
        }

        public static string LateralityToString(CodeId_InjuryLaterality value)
        {
            switch (value)
            {
                case CodeId_InjuryLaterality.Left:
                    return "Left";
                case CodeId_InjuryLaterality.Right:
                    return "Right";
                case CodeId_InjuryLaterality.BiLateral:
                    return "Bilateral";
                case CodeId_InjuryLaterality.NotApplicable:
                    return "Not Applicable";
                // Unknown gets the same label as NotApplicable, so both read "Not Applicable" on
                // screen.
                case CodeId_InjuryLaterality.Unknown:
                    return "Not Applicable";
                default:
                    throw new InvalidOperationException("Missing Laterality Value: " + value.ToString());
            }
        }
    }
}
