/*
 * Builds match-view expression factories that turn a match-view value type into an expression
 * tree. MatchViewFactory gives Cricket products no factory (null) and sends every other product to
 * MatchViewFactoryNonCricket. That class pairs a MatchViewExpressionFactoryNonCricket with a
 * GAExpressionFactoryNonCricket, and both share the same call type and event ref level cache. The
 * inner factory hands out fresh IExpressionSpecific nodes. The outer factory asks
 * CreateScoreEvaluator for the Score expression and passes that inner factory along, so every node
 * in the tree comes from the same source.
 */
using System;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.MatchView;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Xamarin.Core;
using DalneTor.GameAnalysis.Metadata;

namespace AMSApp.Helpers.GameAnalysis
{
    internal static class MatchViewFactory
    {
        public static IMatchViewExpressionFactory CreateExpressionFactory(ProductNumber productNumber, string callType, IGADataAccess dal, EventRefLevelCache eventRefLevelCache)
        {
            // Cricket gets null, so callers must check the result before using it; every other
            // product number falls through to the non-cricket factory.
            if (productNumber == ProductNumber.Cricket)
            {
                return null;
            }
            return MatchViewFactoryNonCricket.CreateExpressionFactory(callType, dal, eventRefLevelCache);
        }
    }

    internal static class MatchViewFactoryNonCricket
    {
        /// <summary>
        /// Both constants feed every ExpressionSqlFormatOptions built in this class, so the inner
        /// factory and the score evaluator format expressions the same way.
        /// </summary>
        public const string BitwiseAndOperator = "&";
        public const string BitwiseAndFunction = "";

        public static IMatchViewExpressionFactory CreateExpressionFactory(string callType, IGADataAccess dal, EventRefLevelCache eventRefLevelCache)
        {
            // The inner factory gets its own ExpressionSqlFormatOptions built from the same
            // constants; the outer factory keeps it and exposes it through
            // ExpressionSpecificFactory.
            return new MatchViewExpressionFactoryNonCricket(callType, dal, eventRefLevelCache
                , new GAExpressionFactoryNonCricket(callType, new ExpressionSqlFormatOptions(BitwiseAndOperator, BitwiseAndFunction), eventRefLevelCache));
        }

        /// <summary>
        /// Builds the Score expression as a weighted sum. Each score type with positive points
        /// becomes a FilterEventCode node for its code, scaled by its points, and the terms are
        /// added together; score types with zero or negative points contribute nothing.
        /// </summary>
        private static Expression CreateScoreEvaluator(string callType
            , IGADataAccess dbGA, EventRefLevelCache eventRefLevelCache
            , IExpressionSpecificFactory expressionSpecificFactory)
        {
            ScoreType[] scoreTypes = new ScoreType[0];
            ExpressionSqlFormatOptions sqlFormatOptions = new ExpressionSqlFormatOptions(BitwiseAndOperator, BitwiseAndFunction);

            // Sized for the case where every score type counts; count tracks how many slots are
            // actually filled, so trailing slots stay null until the resize below.
            Expression[] posExpressions = new Expression[scoreTypes.Length];
            Int32 count = 0;
            for (Int32 i = 0; i < scoreTypes.Length; i++)
            {
                if (scoreTypes[i].Points > 0)
                {
                    Expression scoreTypeExpression = Expression.CreateSpecific(GAExpressionNonCricket.Create
                        (callType, sqlFormatOptions, eventRefLevelCache
                        , GAExpressionNonCricketNodeType.FilterEventCode
                        , 99, new String[] { scoreTypes[i].ScoreTypeCode }));

                    // A weight of 1 uses the filter node directly; any other weight wraps it as
                    // points times filter, so 3 points gives Multiplication(Literal 3, filter).
                    if (scoreTypes[i].Points == 1)
                    {
                        posExpressions[count] = scoreTypeExpression;
                    }
                    else
                    {
                        posExpressions[count] = Expression.CreateFunction
                            (expressionSpecificFactory.CreateSpecific()
                            , ExpressionNodeType.FunctionMultiplication
                            , new Expression[] { Expression.CreateLiteral
                                (expressionSpecificFactory.CreateSpecific(), scoreTypes[i].Points)
                            , scoreTypeExpression });
                    }
                    count++;
                }
            }

            // Trimming to count drops the unfilled null slots before they become arguments of the
            // addition; four score types with two positive ones give Addition(term1, term2).
            if (count > 1)
            {
                Array.Resize(ref posExpressions, count);
                return Expression.CreateFunction
                    (expressionSpecificFactory.CreateSpecific()
                    , ExpressionNodeType.FunctionAddition, posExpressions);
            }
            else if (count == 1)
            {
                // A single term needs no Addition wrapper.
                return posExpressions[0];
            }
            else
            {
                // With no counting score type the score is the constant 0.0 rather than an
                // Addition with no arguments.
                return Expression.CreateLiteral
                    (expressionSpecificFactory.CreateSpecific(), 0.0);
            }
        }

        /// <summary>
        /// Supplies the IExpressionSpecific instances used as expression nodes; each CreateSpecific
        /// call makes a new GAExpressionNonCricket from the stored call type, format options and
        /// cache.
        /// </summary>
        private sealed class GAExpressionFactoryNonCricket : IExpressionSpecificFactory
        {
            private readonly String _callType;
            private readonly ExpressionSqlFormatOptions _sqlFormatOptions;
            private readonly EventRefLevelCache _eventRefLevelCache;

            public GAExpressionFactoryNonCricket(String callType, ExpressionSqlFormatOptions sqlFormatOptions, EventRefLevelCache eventRefLevelCache)
            {
                _callType = callType;
                _sqlFormatOptions = sqlFormatOptions;
                _eventRefLevelCache = eventRefLevelCache;
            }

            public static GAExpressionNonCricket CreateExpression(String callType, ExpressionSqlFormatOptions sqlFormatOptions
                , EventRefLevelCache eventRefLevelCache)
            {
                return GAExpressionNonCricket.Create(callType, sqlFormatOptions, eventRefLevelCache);
            }

            IExpressionSpecific IExpressionSpecificFactory.CreateSpecific()
            {
                return CreateExpression(_callType, _sqlFormatOptions, _eventRefLevelCache);
            }

            IExpressionSpecific IExpressionSpecificFactory.CreateChain()
            {
                return null;
            }
        }

        private sealed class MatchViewExpressionFactoryNonCricket : IMatchViewExpressionFactory
        {
            private readonly String _callType;
            private readonly IGADataAccess _dbGA;
            private readonly EventRefLevelCache _eventRefLevelCache;
            private readonly IExpressionSpecificFactory _expressionSpecificFactory;

            public MatchViewExpressionFactoryNonCricket(String callType, IGADataAccess dbGA, EventRefLevelCache eventRefLevelCache, IExpressionSpecificFactory expressionSpecificFactory)
            {
                _callType = callType;
                _dbGA = dbGA;
                _eventRefLevelCache = eventRefLevelCache;
                _expressionSpecificFactory = expressionSpecificFactory;
            }

            /// <summary>
            /// Only Score has an expression; any other value type yields null, so callers must
            /// handle a null result.
            /// </summary>
            public Expression CreateExpressionByType(MatchViewValueType valueType)
            {
                switch (valueType)
                {
                    case MatchViewValueType.Score:
                        // The evaluator is rebuilt on every call, so each caller receives its own
                        // expression tree.
                        return MatchViewFactoryNonCricket.CreateScoreEvaluator(_callType, _dbGA, _eventRefLevelCache, _expressionSpecificFactory);

                    default:
                        return null;
                }
            }

            public IExpressionSpecificFactory ExpressionSpecificFactory
            {
                get { return _expressionSpecificFactory; }
            }
        }
    }
}
