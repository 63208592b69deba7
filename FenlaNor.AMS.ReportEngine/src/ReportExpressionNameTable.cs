namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Expressions;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A helper class used as a name table for evaluating expressions used in reports.
    /// </summary>
    public sealed class ReportExpressionNameTable : IExpressionNameTable
    {
        /// <summary>
        /// Names are matched ignoring case, so "Score" and "score" share one slot and the later
        /// SetValue wins.
        /// </summary>
        private readonly Dictionary<string, ExpressionValue> _values = new Dictionary<string, ExpressionValue>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportExpressionNameTable"/> class.
        /// </summary>
        public ReportExpressionNameTable()
        {
        }

        /// <summary>
        /// Sets the value of a variable.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="value">The value of the variable.</param>
        public void SetValue(string name, ExpressionValue value)
        {
            // Assigning by indexer overwrites an existing value rather than throwing on a
            // duplicate name.
            _values[name] = value;
        }

        /// <summary>
        /// Gets the value of a name.
        /// </summary>
        /// <param name="name">The name (variable or report field).</param>
        /// <returns>The value, or <see cref="ExpressionValue.Null"/> if the specified name is unknown.</returns>
        public ExpressionValue GetValue(string name)
        {
            // An unknown name yields ExpressionValue.Null rather than an exception, so a
            // misspelled variable evaluates silently as null.
            return _values.TryGetValue(name, out ExpressionValue value) ? value : ExpressionValue.Null;
        }
    }
}
