/*
 * Declares evaluation of a cricket expression node and stat type to a double, from either a SQL
 * condition string or a predicate over RecordData.
 */
using System;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public interface IGAExpressionEvaluatorCricket
    {
        bool EvaluateAsSqlCondition { get; }

        double Evaluate(GAExpressionCricketNodeType nodeType,
            GAExpressionCricketStatType statType,
            string sqlCondition);

        double Evaluate(GAExpressionCricketNodeType nodeType,
            GAExpressionCricketStatType statType,
            Predicate<RecordData> predicate);
    }
}
