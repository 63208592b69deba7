/*
 * Inputs for setting formula results: a layout field, an option name that defaults to empty, and a
 * result list that starts empty.
 */
using System.Collections.Generic;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    public class SetFormulaResultParams
    {
        public LayoutField LayoutField { get; set; }

        public string FieldOptionName { get; set; } = string.Empty;

        public IList<FormulaResult> FormulaResults { get; set; } = new List<FormulaResult>();
    }
}
