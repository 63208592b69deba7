using System;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Records one soreness entry as a body-area code plus the side it affects.
    /// </summary>
    public sealed class Soreness
    {
        public BodyArea BodyArea { get; set; }
        public CodeId_InjuryLaterality Laterality { get; set; }

        /// <summary>
        /// A new entry starts as an unspecified area with no side, so it always maps to a label.
        /// </summary>
        public Soreness()
        {
            BodyArea = BodyArea.X;
            Laterality = CodeId_InjuryLaterality.NotDefined;
        }

        /// <summary>
        /// Labels keep the letter code in front, as "K: Knee". Any value without a case throws, so
        /// a new BodyArea member needs a case here.
        /// </summary>
        public static string BodyAreaToString(BodyArea value)
        {
            switch (value)
            {
                case BodyArea.A:
                    return "A: Ankle";
                case BodyArea.B:
                    return "B: Pelvis/Buttock";
                case BodyArea.C:
                    return "C: Chest";
                case BodyArea.D:
                    return "D: Thoracic Spine";
                case BodyArea.E:
                    return "E: Elbow";
                case BodyArea.F:
                    return "F: Foot";
                case BodyArea.G:
                    return "G: Hip and Groin";
                case BodyArea.H:
                    return "H: Head";
                case BodyArea.K:
                    return "K: Knee";
                case BodyArea.L:
                    return "L: Lumbar Spine";
                case BodyArea.M:
                    return "M: Medical";
                case BodyArea.N:
                    return "N: Neck";
                case BodyArea.O:
                    return "O: Trunk and Abdominal";
                case BodyArea.Q:
                    return "Q: Lower Leg";
                case BodyArea.R:
                    return "R: Forearm";
                case BodyArea.S:
                    return "S: Shoulder";
                case BodyArea.T:
                    return "T: Thigh";
                case BodyArea.U:
                    return "U: Upper Arm";
                case BodyArea.W:
                    return "W: Wrist";
                case BodyArea.X:
                    return "X: Unspecified";
                default:
                    throw new InvalidOperationException("Missing Laterality Value: " + value.ToString());
            }
        }

        /// <summary>
        /// NotDefined and NotApplicable share one label, so the user never sees an undefined side.
        /// A new enum member without a case throws.
        /// </summary>
        public static string LateralityToString(CodeId_InjuryLaterality value)
        {
            switch (value)
            {
                case CodeId_InjuryLaterality.Left:
                    return "Left";
                case CodeId_InjuryLaterality.Right:
                    return "Right";
                case CodeId_InjuryLaterality.Bilateral:
                    return "Bilateral";
                case CodeId_InjuryLaterality.NotApplicable:
                    return "Not Applicable";
                case CodeId_InjuryLaterality.NotDefined:
                    return "Not Applicable";
                default:
                    throw new InvalidOperationException("Missing Laterality Value: " + value.ToString());
            }
        }
    }
}
