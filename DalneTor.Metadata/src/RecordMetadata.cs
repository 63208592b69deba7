/*
 * Pairs a required RecordInvariantMetadata with an optional untyped Specific object, which may be
 * null and is stored without any check.
 */
using System;

namespace DalneTor.Metadata {

	public sealed class RecordMetadata {

		private readonly RecordInvariantMetadata _invariant;
		private readonly object _specific;

		public RecordMetadata(RecordInvariantMetadata invariant) : this(invariant, null) { }
		public RecordMetadata(RecordInvariantMetadata invariant, object specific) {
			if (invariant == null)
				throw new ArgumentNullException("invariant");
			_invariant = invariant;
			_specific = specific;
		}

		public RecordInvariantMetadata Invariant {
			get { return _invariant; }
		}

		public object Specific {
			get { return _specific; }
		}
	}

}
