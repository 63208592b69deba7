/*
 * Models one node of a join condition tree: an Equals leaf pairing a local field with a target
 * field, or an And/Or node holding child conditions. Instances come from the validating factories,
 * from XML through a recursive reader that checks the type against the attributes and children
 * found, or as deep copies. WriteXml writes the same element shape back. Fields are set only in
 * constructors and CloneMembers, and the properties are read-only, though ChildConditions returns
 * the stored array itself.
 */
using System;
using System.Xml;

namespace FenlaNor.AMS.Reporting {
	public sealed class ReportBreakdownJoinCondition {
		/// <summary>
		/// Used only by CreateCopy, which then fills every field through CloneMembers.
		/// </summary>
		private ReportBreakdownJoinCondition() {
		}

		private ReportBreakdownJoinCondition(ReportBreakdownConditionType type, string localField, string targetField,
			ReportBreakdownJoinCondition[] childConditions) {
			_type = type;
			_localField = localField;
			_targetField = targetField;
			_childConditions = childConditions;
		}

		public static ReportBreakdownJoinCondition CreateCopy(ReportBreakdownJoinCondition from) {
			var to = new ReportBreakdownJoinCondition();
			CloneMembers(from, to);
			return to;
		}

		public static ReportBreakdownJoinCondition CreateLeaf(ReportBreakdownConditionType type, string localField,
			string targetField) {
			// Only Equals is a leaf type; And and Or must be built through CreateParent.
			if (type != ReportBreakdownConditionType.Equals) {
				throw new ArgumentOutOfRangeException(_attributeType, "Unexpected type = " + type);
			}

			// One of the two fields is enough; only both being null or empty is rejected.
			if (string.IsNullOrEmpty(localField) && string.IsNullOrEmpty(targetField)) {
				throw new ArgumentException("Local attributes not supplied for type = " + type);
			}

			// Leaves share the one static empty child array rather than holding null.
			return new ReportBreakdownJoinCondition(type, localField, targetField, _childConditionsEmpty);
		}

		public static ReportBreakdownJoinCondition CreateParent(ReportBreakdownConditionType type,
			ReportBreakdownJoinCondition[] childConditions) {
			if (type != ReportBreakdownConditionType.And && type != ReportBreakdownConditionType.Or) {
				throw new ArgumentOutOfRangeException(_attributeType, "Unexpected type = " + type);
			}

			if (null == childConditions || 0 == childConditions.Length) {
				throw new ArgumentException("No children specified", "childConditions");
			}

			// The child array is stored as given, not copied, and its entries are not checked for
			// null.
			return new ReportBreakdownJoinCondition(type, null, null, childConditions);
		}

		public static ReportBreakdownJoinCondition CreateFromXml(XmlReader reader) {
			string ignored1, ignored2;
			// Deprecated date attributes on the element are still read for validation but dropped
			// here; nested children are also parsed through this overload.
			return CreateFromXml(reader, out ignored1, out ignored2);
		}

		internal static ReportBreakdownJoinCondition CreateFromXml(XmlReader reader, out string dateFromDeprecated,
			out string dateToDeprecated) {
			// The reader must sit on a condition element; on return it has moved past that
			// element's end.
			if (reader.NodeType != XmlNodeType.Element || !string.Equals(reader.Name, ElementName)) {
				throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);
			}

			var type = ReportBreakdownConditionType.None_;
			string localField = null;
			string targetField = null;
			dateFromDeprecated = null;
			dateToDeprecated = null;
			if (reader.MoveToFirstAttribute()) {
				do {
					switch (reader.Name) {
						case _attributeType:
							// None_ marks "not yet seen", so a second type attribute is caught;
							// attribute names not listed fall through the switch and are ignored.
							if (type != ReportBreakdownConditionType.None_) {
								throw new InvalidOperationException("Duplicate type attribute");
							}

							type = ReportBreakdownCondition.Type_Parse(reader.Value);
							break;
						case _attributeLocalField:
							if (!string.IsNullOrEmpty(localField)) {
								throw new InvalidOperationException("Duplicate localField attribute");
							}

							localField = reader.Value;
							break;
						case _attributeTargetField:
							if (!string.IsNullOrEmpty(targetField)) {
								throw new InvalidOperationException("Duplicate targetField attribute");
							}

							targetField = reader.Value;
							break;
						case _attributeDateFrom_Deprecated:
							if (!string.IsNullOrEmpty(dateFromDeprecated)) {
								throw new InvalidOperationException("Duplicate dateFrom attribute");
							}

							dateFromDeprecated = reader.Value;
							break;
						case _attributeDateTo_Deprecated:
							if (!string.IsNullOrEmpty(dateToDeprecated)) {
								throw new InvalidOperationException("Duplicate dateTo attribute");
							}

							dateToDeprecated = reader.Value;
							break;
					}
				} while (reader.MoveToNextAttribute());
				// Moves the reader from the last attribute back to the element so that
				// IsEmptyElement and Read act on the element.
				reader.MoveToElement();
			}

			ReportBreakdownJoinCondition[] childConditions = null;
			var childConditionCount = 0;
			if (!reader.IsEmptyElement) {
				// Steps into the content; the loop ends at the matching end element, or at None
				// when the input runs out.
				reader.Read();
				var done = false;
				while (!done) {
					switch (reader.NodeType) {
						case XmlNodeType.None:
						case XmlNodeType.EndElement:
							done = true;
							break;
						case XmlNodeType.Element:
							if (reader.Name == ElementName) {
								// The recursive call leaves the reader on the node after the
								// child, so the loop needs no extra Read here.
								var childCondition = CreateFromXml(reader);
								if (null == childConditions) {
									childConditions = new ReportBreakdownJoinCondition[1];
								}
								else if (childConditions.Length <= childConditionCount) {
									// Capacity doubles with the count: 1, then 2 for the second
									// child, 4 for the third, 8 for the fifth.
									Array.Resize(ref childConditions, 2 * childConditionCount);
								}

								childConditions[childConditionCount] = childCondition;
								childConditionCount++;
							}
							else {
								// Elements with other names are skipped together with their
								// subtrees.
								reader.Skip();
							}

							break;
						default:
							// Text, whitespace, comments and other non-element nodes are skipped.
							reader.Skip();
							break;
					}
				}
			}

			// Consumes the end element, or the empty element itself, so the caller resumes on the
			// following node.
			reader.Read();
			if (0 < childConditionCount) {
				// Trims spare capacity; three children leave a length-4 array cut to 3.
				Array.Resize(ref childConditions, childConditionCount);
			}
			else {
				childConditions = _childConditionsEmpty;
			}

			// The deprecated dates count as local attributes, so an Equals element carrying only
			// dateFrom passes even without either field.
			var hasLocal = !String.IsNullOrEmpty(localField) ||
			               !String.IsNullOrEmpty(targetField) ||
			               !String.IsNullOrEmpty(dateFromDeprecated) ||
			               !String.IsNullOrEmpty(dateToDeprecated);
			var hasChild = 0 < childConditions.Length;
			// Equals needs local attributes and no children, And and Or the reverse; None_ (no
			// type attribute) or any other type throws.
			switch (type) {
				case ReportBreakdownConditionType.Equals:
					if (!hasLocal) {
						throw new InvalidOperationException("Local attributes not found for type = " + type);
					}

					if (hasChild) {
						throw new InvalidOperationException("Unexpected child conditions for type = " + type);
					}

					break;
				case ReportBreakdownConditionType.And:
				case ReportBreakdownConditionType.Or:
					if (hasLocal) {
						throw new InvalidOperationException("Unexpected local attributes for type = " + type);
					}

					if (!hasChild) {
						throw new InvalidOperationException("Child conditions not found for type = " + type);
					}

					break;
				default:
					throw new InvalidOperationException("Missing/invalid type = " + type);
			}

			return new ReportBreakdownJoinCondition(type, localField, targetField, childConditions);
		}

		public ReportBreakdownConditionType Type { get { return _type; } }
		public string LocalField { get { return _localField; } }
		public string TargetField { get { return _targetField; } }
		public ReportBreakdownJoinCondition[] ChildConditions { get { return _childConditions; } }

		/// <summary>
		/// Only the type, the non-empty fields and the children are written; the deprecated dates
		/// are never stored, so they are not written back.
		/// </summary>
		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement(ElementName);
			writer.WriteAttributeString(_attributeType, ReportBreakdownCondition.Type_ToString(_type));
			if (!string.IsNullOrEmpty(_localField)) {
				writer.WriteAttributeString(_attributeLocalField, _localField);
			}

			if (!string.IsNullOrEmpty(_targetField)) {
				writer.WriteAttributeString(_attributeTargetField, _targetField);
			}

			// Guards against a null child array, which CloneChildren keeps as null when copying
			// such an instance.
			if (null != _childConditions) {
				foreach (var childCondition in _childConditions) {
					childCondition.WriteXml(writer);
				}
			}

			writer.WriteEndElement();
		}

		public ReportBreakdownJoinCondition Clone() {
			return CreateCopy(this);
		}

		/// <summary>
		/// Deep copy: children are copied recursively through CreateCopy, so the copy shares no
		/// child nodes with the source.
		/// </summary>
		private static void CloneMembers(ReportBreakdownJoinCondition from, ReportBreakdownJoinCondition to) {
			to._type = from._type;
			to._localField = from._localField;
			to._targetField = from._targetField;
			to._childConditions = CloneChildren(from._childConditions,
				cc => CreateCopy(cc));
		}

		/// <summary>
		/// A null array stays null and null entries stay null; every other entry goes through
		/// cloneFunc.
		/// </summary>
		private static T[] CloneChildren<T>(T[] from, Func<T, T> cloneFunc)
			where T : class {
			if (null == from) {
				return null;
			}

			var to = new T[from.Length];
			for (var i = 0; i < from.Length; i++) {
				to[i] = null != from[i] ? cloneFunc(from[i]) : default(T);
			}

			return to;
		}

		public const string ElementName = "condition";
		private const string _attributeType = "type";
		private const string _attributeLocalField = "localField";
		private const string _attributeTargetField = "targetField";
		private const string _attributeDateFrom_Deprecated = "dateFrom";
		private const string _attributeDateTo_Deprecated = "dateTo";
		private const string _childJoinCondition = "condition";
		private ReportBreakdownConditionType _type;
		private string _localField;
		private string _targetField;
		private ReportBreakdownJoinCondition[] _childConditions;
		/// <summary>
		/// Shared by every instance without children; having length zero, it holds nothing that
		/// sharing could expose.
		/// </summary>
		private static readonly ReportBreakdownJoinCondition[] _childConditionsEmpty =
			new ReportBreakdownJoinCondition[0];
	}
}
