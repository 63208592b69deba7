using System.Collections.Generic;
using System.Linq;
using AMSApp.Views;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;

namespace AMSApp.Renderers
{
    /// <summary>
    /// The body diagram's segments, front and back: one per body area and side that the body charts
    /// can select, named by area and side and labelled as Common names them. The drawing of the body
    /// (each segment's path and place) is not part of this tree, so every segment is a blank
    /// placeholder at the origin: the charts select, colour and report segments as they would, with
    /// nothing drawn for them.
    /// </summary>
    public static class SVGBodySegments
    {
        private static readonly CodeId_InjuryLaterality[] Sides = { CodeId_InjuryLaterality.Right, CodeId_InjuryLaterality.Left };

        /// <summary>
        /// The front: head, neck and trunk, and both sides of the limbs, shoulders, chest and hips.
        /// </summary>
        public static IEnumerable<BodySegment> GetBodySegments_Front()
        {
            return ToSegments(new[]
            {
                BodyArea.Head, BodyArea.Neck, BodyArea.Shoulder, BodyArea.Chest, BodyArea.Upper_Arm, BodyArea.Elbow,
                BodyArea.Forearm, BodyArea.Wrist, BodyArea.Trunk_and_Abdominal, BodyArea.Hip_and_Groin, BodyArea.Thigh,
                BodyArea.Knee, BodyArea.Lower_Leg, BodyArea.Ankle, BodyArea.Foot
            }).ToList();
        }

        /// <summary>
        /// The back: head and neck, both sides of the limbs, shoulders and hips, the spine, the
        /// pelvis and buttocks, and the upper and lower back each on the left, in the middle and on
        /// the right.
        /// </summary>
        public static IEnumerable<BodySegment> GetBodySegments_Back()
        {
            var segments = ToSegments(new[]
            {
                BodyArea.Head, BodyArea.Neck, BodyArea.Shoulder, BodyArea.Upper_Arm, BodyArea.Elbow, BodyArea.Forearm,
                BodyArea.Wrist, BodyArea.Hip_and_Groin, BodyArea.Thigh, BodyArea.Knee, BodyArea.Lower_Leg, BodyArea.Foot,
                BodyArea.Pelvis_Buttock
            }).ToList();
            segments.Add(Blank(BodyArea.Thoracic_Spine, CodeId_InjuryLaterality.Unknown));
            foreach (var area in new[] { BodyArea.Thoracic_Spine, BodyArea.Lumbar_Spine })
            {
                segments.Add(Blank(area, CodeId_InjuryLaterality.Left));
                segments.Add(Blank(area, CodeId_InjuryLaterality.NotApplicable));
                segments.Add(Blank(area, CodeId_InjuryLaterality.Right));
            }
            return segments;
        }

        /// <summary>
        /// A sided area gives a right and a left segment, any other area one segment.
        /// </summary>
        private static IEnumerable<BodySegment> ToSegments(IEnumerable<BodyArea> areas)
        {
            foreach (var area in areas)
            {
                if (Common.BodyAreaHasLaterality(area))
                {
                    foreach (var side in Sides)
                    {
                        yield return Blank(area, side);
                    }
                }
                else
                {
                    yield return Blank(area, CodeId_InjuryLaterality.Unknown);
                }
            }
        }

        private static BodySegment Blank(BodyArea area, CodeId_InjuryLaterality laterality)
        {
            return new BodySegment(area, laterality, Common.BodyPartToString(area, laterality), new FPPoint(0, 0), string.Empty);
        }
    }
}
