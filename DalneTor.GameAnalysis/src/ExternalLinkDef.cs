/*
 * Holds one external link definition: data type, the scopes it applies to, an index and a display
 * name, all set once in the constructor; TryGetExternalLinkDef matches on the first three.
 */
using System.Collections.Generic;

namespace DalneTor.GameAnalysis
{
	public sealed class ExternalLinkDef
	{
		public ExternalLinkDef(
			ExternalLinkDataType dataType,
			ExternalLinkScope[] scopes,
			int indexInProduct,
			string displayName)
		{
			DataType = dataType;
			Scope = scopes;
			Index = indexInProduct;
			Description = displayName;
		}

		public ExternalLinkDataType DataType { get; }

		public IList<ExternalLinkScope> Scope { get; }

		public int Index { get; }

		public string Description { get; }
	}
}
