/*
 * Lets the expression evaluator read one ConversationThread's fields by name. FieldNames holds the
 * accepted names, and GetValue matches a requested name against them and wraps the matching
 * property with ExpressionValue.Create. Names that match nothing yield ExpressionValue.Null rather
 * than an error, so a misspelt field in an expression evaluates as null instead of failing. Values
 * are read from the thread at each lookup, not captured when the table is built.
 */
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// An expression name table for conversation threads.
    /// </summary>
    public sealed class ConversationThreadNameTable : IExpressionNameTable
    {
        /// <summary>
        /// These constants are also the switch labels in GetValue, so exposing a new field needs
        /// both a constant here and a matching case there.
        /// </summary>
        public static class FieldNames
        {
            public const string Id = "Id";
            public const string ConversationId = "ConversationId";
            public const string Creator = "Creator";
            public const string ModifiedBy = "ModifiedBy";
            public const string Text = "Text";
            public const string SortOrder = "SortOrder";
            public const string MarkInMillisecs = "MarkInMillisecs";
            public const string MarkMillisecs = "MarkMillisecs";
            public const string MarkOutMillisecs = "MarkOutMillisecs";
            public const string Angle = "Angle";
            public const string MatchId = "MatchId";
            public const string CallNumber = "CallNumber";
            public const string TrxId = "TrxId";
            public const string TeamBatting = "TeamBatting";
            public const string Inning = "Inning";
            public const string AttachedFileId = "AttachedFileId";
            public const string LeadInMillisecs = "LeadInMillisecs";
            public const string MarkRawMillisecs = "MarkRawMillisecs";
            /// <summary>
            /// Expressions reach this field by the string LeadOutMillsecs, since GetValue compares
            /// against this value and not the constant's name.
            /// </summary>
            public const string LeadOutMillisecs = "LeadOutMillsecs";
            public const string SourceThreadId = "SourceThreadId";
            public const string Rating = "Rating";
            public const string TriggerAreaId = "TriggerAreaId";
        }

        readonly ConversationThread _thread;

        public ConversationThreadNameTable (ConversationThread conversationThread)
        {
            _thread = conversationThread;
        }

        #region IExpressionNameTable Members

        public ExpressionValue GetValue (string name)
        {
            // Null is kept for any name the switch does not match, including a null name, which
            // matches no case.
            ExpressionValue value = ExpressionValue.Null;
            // The string switch compares ordinally and case-sensitively, so "id" or "ID" returns
            // Null rather than the thread's Id.
            switch (name)
            {
            case FieldNames.Id: value = ExpressionValue.Create(_thread.Id); break;
            case FieldNames.ConversationId: value = ExpressionValue.Create(_thread.ConversationId); break;
            case FieldNames.Creator: value = ExpressionValue.Create(_thread.Creator); break;
            case FieldNames.ModifiedBy: value = ExpressionValue.Create(_thread.ModifiedBy); break;
            case FieldNames.Text: value = ExpressionValue.Create(_thread.Text); break;
            case FieldNames.SortOrder: value = ExpressionValue.Create(_thread.SortOrder); break;
            case FieldNames.MarkInMillisecs: value = ExpressionValue.Create(_thread.MarkInMillisecs); break;
            case FieldNames.MarkMillisecs: value = ExpressionValue.Create(_thread.MarkMillisecs); break;
            case FieldNames.MarkOutMillisecs: value = ExpressionValue.Create(_thread.MarkOutMillisecs); break;
            case FieldNames.Angle: value = ExpressionValue.Create(_thread.Angle); break;
            case FieldNames.MatchId: value = ExpressionValue.Create(_thread.MatchId); break;
            case FieldNames.CallNumber: value = ExpressionValue.Create(_thread.CallNumber); break;
            case FieldNames.TrxId: value = ExpressionValue.Create(_thread.TrxId); break;
            case FieldNames.TeamBatting: value = ExpressionValue.Create(_thread.TeamBatting); break;
            case FieldNames.Inning: value = ExpressionValue.Create(_thread.Inning); break;
            case FieldNames.AttachedFileId: value = ExpressionValue.Create(_thread.AttachedFileId); break;
            case FieldNames.LeadInMillisecs: value = ExpressionValue.Create(_thread.LeadInMillisecs); break;
            case FieldNames.MarkRawMillisecs: value = ExpressionValue.Create(_thread.MarkRawMillisecs); break;
            case FieldNames.LeadOutMillisecs: value = ExpressionValue.Create(_thread.LeadOutMillisecs); break;
            case FieldNames.SourceThreadId: value = ExpressionValue.Create(_thread.SourceThreadId); break;
            case FieldNames.Rating: value = ExpressionValue.Create(_thread.Rating); break;
            case FieldNames.TriggerAreaId: value = ExpressionValue.Create(_thread.TriggerAreaId); break;
            }
            return value;
        }

        #endregion
    }
}
