using System;
using DalneTor.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Used to provide capabilities for system defined code generation methods.
    /// </summary>
    public sealed class LayoutContext
    {
        /// <summary>
        /// Entity Id I.E. EntityId.Game, EntityId.Player &amp; EntityId.Person which generated the calculation.
        /// </summary>
        public int EntityId { set; get; }
        /// <summary>
        /// Person Id for which calculation needs to generated &amp; is the context user.
        /// </summary>
        public int PersonId { set; get; }
        /// <summary>
        /// User Id which created the context entity, e.g. calculation created by user.
        /// </summary>
        public int CreatorId { set; get; }

        /// <summary>
        /// User Id who modified the context entity aka calculation.
        /// </summary>
        public int ModifierId { set; get; }
        
        /// <summary>
        /// UTC Date when context entity aka calculation was first created.
        /// </summary>
        public DateTime DateCreatedUTC { set; get; }

        /// <summary>
        /// UTC Date when context entity i.e. calculation was modified &amp; saved.
        /// </summary>
        public DateTime DateModifiedUTC { set; get; }

        /// <summary>
        /// Date Argument for the calculation in user time zone.
        /// </summary>
        public DateTime Date { set; get; }
       
        /// <summary>
        /// Default Ctor.
        /// </summary>
        public LayoutContext()
        {
            // Dates start as FP.UnknownDate so an unset date can be told apart from a real one.
            Date = FP.UnknownDate;
            // All ids default to 28 rather than zero, so callers that never set them still get
            // that id.
            EntityId = FP.UnknownId;
            PersonId = FP.UnknownId;
            ModifierId = FP.UnknownId;
            CreatorId = FP.UnknownId;
            DateCreatedUTC = FP.UnknownDate;
            DateModifiedUTC = FP.UnknownDate;
        }
    }
}
