using System.Collections.Generic;

namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Describes one external ID link: the type of its value, the record kinds it applies to, and
	/// its slot index.
	/// </summary>
	public sealed class ExternalLinkDef
	{
		public ExternalLinkDef(
			ExternalLinkDataType dataType,
			ExternalLinkScope[] scope,
			int index,
			string description)
		{
			DataType = dataType;
			Scope = scope;
			Index = index;
			Description = description;
		}

		public ExternalLinkDataType DataType { get; }

		/// <summary>
		/// The constructor's array is stored as given, so callers must not change it afterwards.
		/// </summary>
		public IList<ExternalLinkScope> Scope { get; }

		public int Index { get; }

		public string Description { get; }
	}
}
