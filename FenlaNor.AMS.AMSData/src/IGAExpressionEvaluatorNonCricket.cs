/*
 * Declares evaluation of a non-cricket expression node over a list of stat type codes. The filter
 * is either a SQL condition string or a predicate over RecordData.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public interface IGAExpressionEvaluatorNonCricket
    {
        bool EvaluateAsSqlCondition { get; }

        double Evaluate(GAExpressionNonCricketNodeType nodeType,
            IList<string> statTypeCodes,
            string sqlCondition);

        double Evaluate(GAExpressionNonCricketNodeType nodeType,
            IList<string> statTypeCodes,
            Predicate<RecordData> predicate);

        /// <summary>
        /// The EvaluateRecords overloads take the same inputs as Evaluate but return RecordData
        /// arrays instead of a double.
        /// </summary>
        RecordData[] EvaluateRecords(GAExpressionNonCricketNodeType nodeType,
            IList<string> statTypeCodes,
            string sqlCondition);

        RecordData[] EvaluateRecords(GAExpressionNonCricketNodeType nodeType,
            IList<string> statTypeCodes,
            Predicate<RecordData> predicate);
    }
}
