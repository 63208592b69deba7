using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.App
{
    public sealed class SelectedAssessmentItemChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The layout that the selected assessment belongs to.
        /// </summary>
        public int LayoutId { get; set; }
        public int AssessmentId { get; set; }

        /// <summary>
        /// Can be multiple person IDs for multi-person interfaces such as injury entry.
        /// </summary>
        public IList<int> PersonIds { get; set; }
    }
}
