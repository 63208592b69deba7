/*
 * Carries the inputs for a layout wizard screen: a data-access container, layout and assessment
 * ids, selected person ids, a copy flag, a test date and report link parameters.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.ReportEngine;

namespace AMSApp.ViewModels
{
    public class WizardLayoutViewModel
    {
        public DbAccessLayerContainer DALContainer { get; set; }
        public int LayoutId { get; set; }
        public int AssessmentId { get; set; }
        public IList<int> PersonIds { get; set; }
        public bool IsCopy { get; set; }

        public WizardLayoutViewModel(DbAccessLayerContainer dalContainer, int layoutId, int assessmentId, IList<int> personIds, bool isCopy)
        {
            DALContainer = dalContainer;
            LayoutId = layoutId;
            AssessmentId = assessmentId;
            PersonIds = personIds;
            IsCopy = isCopy;
        }

        /// <summary>
        /// The initializer runs before either constructor body, so every instance starts with
        /// today's local date at midnight.
        /// </summary>
        public DateTime TestDate { get; set; } = DateTime.Now.Date;
        public ReportLinkParams LinkParams { get; set; }

        /// <summary>
        /// Marks both ids as unknown and starts with an empty person list, while DALContainer and
        /// LinkParams stay null.
        /// </summary>
        public WizardLayoutViewModel()
        {
            LayoutId = FP.UnknownId;
            AssessmentId = FP.UnknownId;
            PersonIds = new List<int>();
        }
    }
}
