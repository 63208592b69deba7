/*
 * Turns a body area and an injury laterality into display text for the views, and reports which
 * areas carry a side. BodyPartToString adds a side label from GetLateralityText for some areas.
 * BodyAreaHasLaterality returns true for exactly those same fourteen areas, so the two switches
 * agree case for case and must be changed together when an area is added or regrouped. Area values
 * that are not listed fall to the defaults in both methods: a numbered "Other" label and false.
 */
using FenlaNor.AMS.Core;

namespace AMSApp.Views
{
    static class Common
    {
        /// <summary>
        /// Builds the label from the area name and, for sided areas, " - " plus the laterality
        /// text. Areas without a side ignore the laterality argument entirely, so Head with Left
        /// still returns just "Head".
        /// </summary>
        public static string BodyPartToString(BodyArea area,
            CodeId_InjuryLaterality injuryLaterality)
        {
            switch (area)
            {
                case BodyArea.Head:
                    return "Head";
                case BodyArea.Wrist:
                    // For example, Wrist with Left yields "Wrist - Left", and Wrist with a
                    // laterality value outside the four named cases yields "Wrist - Unknown".
                    return "Wrist - " + GetLateralityText(injuryLaterality);
                case BodyArea.Elbow:
                    return "Elbow - " + GetLateralityText(injuryLaterality);
                case BodyArea.Forearm:
                    return "Forearm - " + GetLateralityText(injuryLaterality);
                case BodyArea.Knee:
                    return "Knee - " + GetLateralityText(injuryLaterality);
                case BodyArea.Neck:
                    return "Neck";
                case BodyArea.Shoulder:
                    return "Shoulder - " + GetLateralityText(injuryLaterality);
                case BodyArea.Upper_Arm:
                    return "Upperarm - " + GetLateralityText(injuryLaterality);
                case BodyArea.Hip_and_Groin:
                    return "Hip & Groin - " + GetLateralityText(injuryLaterality);
                case BodyArea.Thigh:
                    return "Thigh - " + GetLateralityText(injuryLaterality);
                case BodyArea.Foot:
                    return "Foot - " + GetLateralityText(injuryLaterality);
                case BodyArea.Lower_Leg:
                    return "Lower Leg - " + GetLateralityText(injuryLaterality);
                case BodyArea.Ankle:
                    return "Ankle - " + GetLateralityText(injuryLaterality);
                case BodyArea.Chest:
                    return "Chest - " + GetLateralityText(injuryLaterality);
                case BodyArea.Trunk_and_Abdominal:
                    return "Trunk & Abdominal";
                case BodyArea.Pelvis_Buttock:
                    return "Pelvis / Buttock";
                case BodyArea.Lumbar_Spine:
                    return "Lumbar Spine - " + GetLateralityText(injuryLaterality);
                case BodyArea.Thoracic_Spine:
                    return "Thoracic Spine - " + GetLateralityText(injuryLaterality);
                case BodyArea.Medical:
                    return "Medical";
                case BodyArea.PostSurgical:
                    return "Post Surgical";
                case BodyArea.NoPresentingIllnessInjury:
                    return "No Presenting Illness Injury";
                case BodyArea.Paediatric:
                    return "Paediatric";
                default:
                    // Any area value not named above keeps its underlying integer in the label, so
                    // an unlisted value such as 40 shows as "Other (40)" instead of failing.
                    return $"Other ({(int)area})";
            }
        }

        /// <summary>
        /// Used only by BodyPartToString to supply the side suffix. It maps the four named
        /// laterality codes to readable words.
        /// </summary>
        private static string GetLateralityText(CodeId_InjuryLaterality injuryLaterality)
        {
            switch (injuryLaterality)
            {
                case CodeId_InjuryLaterality.Right:
                    return "Right";

                case CodeId_InjuryLaterality.Left:
                    return "Left";

                case CodeId_InjuryLaterality.NotApplicable:
                    return "Not Applicable";

                case CodeId_InjuryLaterality.BiLateral:
                    return "Bilateral";

                // Every other laterality value, including any added to the enum later, shows as
                // "Unknown" rather than throwing.
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Returns true for exactly the areas whose label in BodyPartToString carries a side
        /// suffix, so callers can use it to decide whether a side choice applies to an area.
        /// </summary>
        public static bool BodyAreaHasLaterality(BodyArea area)
        {
            switch (area)
            {
                case BodyArea.Head:
                    return false;
                case BodyArea.Wrist:
                    return true;
                case BodyArea.Elbow:
                    return true;
                case BodyArea.Forearm:
                    return true;
                case BodyArea.Knee:
                    return true;
                case BodyArea.Neck:
                    return false;
                case BodyArea.Shoulder:
                    return true;
                case BodyArea.Upper_Arm:
                    return true;
                case BodyArea.Hip_and_Groin:
                    return true;
                case BodyArea.Thigh:
                    return true;
                case BodyArea.Foot:
                    return true;
                case BodyArea.Lower_Leg:
                    return true;
                case BodyArea.Ankle:
                    return true;
                case BodyArea.Chest:
                    return true;
                case BodyArea.Trunk_and_Abdominal:
                    return false;
                case BodyArea.Pelvis_Buttock:
                    return false;
                case BodyArea.Lumbar_Spine:
                    return true;
                case BodyArea.Thoracic_Spine:
                    return true;
                case BodyArea.Medical:
                    return false;
                case BodyArea.PostSurgical:
                    return false;
                case BodyArea.NoPresentingIllnessInjury:
                    return false;
                case BodyArea.Paediatric:
                    return false;
                // Unlisted areas report no laterality, which matches BodyPartToString giving them
                // a plain "Other (n)" label with no side.
                default:
                    return false;
            }
        }
    }
}
