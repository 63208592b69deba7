/*
 * Record metadata: a cross-call-type import flag and an export SQL condition builder.
 */
using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public interface IRecordMetadataGameAnalysis
	{
		bool ImportableAcrossCallTypes { get; }
		string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, Object context);
	}
}
