/*
 * Builds, checks, evaluates and writes back arithmetic expression trees whose nodes are literals,
 * the match count, arithmetic functions over child nodes, named references to other expressions,
 * or leaves handled by pluggable IExpressionSpecific objects. CreateFromXml reads a tree from an
 * expression element: it substitutes $name$ tokens, hands unknown attributes and types to the
 * specific objects, and recurses into child elements. The factory methods build nodes in code
 * instead. ResolveReferences must then run from the root to link references and benchmark sets and
 * to reject cycles. Evaluate, EvaluateHyperlink and EvaluatePredicate then walk the tree top-down,
 * and SaveToXml or Clone turn it back into XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Expressions
{
	public sealed class Expression
	{
		/// <summary>
		/// The node being loaded must match this name in any case, but child elements are picked up
		/// only when they match it exactly.
		/// </summary>
		public const string ElementName = "expression";
		/// <summary>
		/// Attribute names are compared case-sensitively by the loader's switch.
		/// </summary>
		private const string _attributeType = "type";
		private const string _attributeName = "name";
		private const string _attributeValue = "value";
		private const string _attributeSortable = "sortable";
		private const string _attributeSortTitle = "sortTitle";
		private const string _attributeBenchmarkSetName = "benchmark";

		/// <summary>
		/// The loader lowercases the type before comparing, so it matches only lowercase spellings;
		/// SaveToXml writes these constants back as they stand.
		/// </summary>
		private const string _nodeTypeLiteral = "literal";
		private const string _nodeTypeMatchCount = "matchCount";
		private const string _nodeTypeFunction = "function";
		private const string _nodeTypeReference = "reference";

		/// <summary>
		/// Symbols carried in a function node's value attribute; they are matched exactly, case
		/// included.
		/// </summary>
		private const string _functionAddition = "+";
		private const string _functionSubtraction = "-";
		private const string _functionMultiplication = "*";
		private const string _functionDivision = "/";
		private const string _functionModuloDivision = "mod";
		private const string _functionIntegerDivision = "\\";

		private const int _undefinedValue = -2147483648;

		#region Private Members
		/// <summary>
		/// One shared empty list serves every leaf, so _children is never null and loops over it
		/// need no null check.
		/// </summary>
		private static readonly ReadOnlyCollection<Expression> _emptyChildren = new ReadOnlyCollection<Expression>(new Expression[] { });

		private ExpressionNodeType _nodeType;
		private string _name;
		private double _literalValue;
		private ReadOnlyCollection<Expression> _children;
		private bool _sortable;
		private string _sortTitle;
		private string _benchmarkSetName;
		/// <summary>
		/// Target name for FormulaReference nodes; ResolveReferences turns it into the node's
		/// single child.
		/// </summary>
		private string _referencedName;
		/// <summary>
		/// Set only by ResolveReferences from _benchmarkSetName, so it stays null until then.
		/// </summary>
		private IExpressionBenchmarkSet _benchmarkSet;
		/// <summary>
		/// Merges the incoming state for this node and handles Specific leaves; it is null for
		/// nodes made by CreateChain, and state then passes through unmerged.
		/// </summary>
		private IExpressionSpecific _nodeSpecific;
		/// <summary>
		/// Consulted only for ChainStat nodes, and while loading it is also given every
		/// unrecognised attribute.
		/// </summary>
		private IExpressionSpecific _chainStatExpression;
		#endregion

		/// <summary>
		/// The reader must sit on an expression element, and on return it sits just past that
		/// element, so callers reading siblings can continue. Each loaded node gets its own new
		/// specific and chain objects from the factory.
		/// </summary>
		public static Expression CreateFromXml(XmlReader reader, IExpressionSpecificFactory specificFactory, Dictionary<string, string> replacements)
		{
			Expression expression = new Expression(specificFactory.CreateSpecific(), specificFactory.CreateChain());
			expression.LoadFromXml(reader, specificFactory, replacements);
			return expression;
		}

		/// <summary>
		/// The literal, match-count, function and specific factories all pass a null chain object.
		/// </summary>
		public static Expression CreateLiteral(IExpressionSpecific specific, double value)
		{
			return new Expression(specific, null)
			{
				_nodeType = ExpressionNodeType.ValueLiteral,
				_literalValue = value
			};
		}

		public static Expression CreateMatchCount(IExpressionSpecific specific)
		{
			return new Expression(specific, null)
			{
				_nodeType = ExpressionNodeType.ValueMatchCount
			};
		}

		/// <summary>
		/// Only the six arithmetic kinds are accepted. ReadOnlyCollection wraps the caller's list
		/// rather than copying it, so later edits to that list show through. No minimum child count
		/// is checked here, unlike the loader; an empty list makes Evaluate report an error.
		/// </summary>
		public static Expression CreateFunction(IExpressionSpecific specific, ExpressionNodeType nodeType, IList<Expression> children)
		{
			switch (nodeType)
			{
			case ExpressionNodeType.FunctionAddition:
			case ExpressionNodeType.FunctionSubtraction:
			case ExpressionNodeType.FunctionMultiplication:
			case ExpressionNodeType.FunctionDivision:
			case ExpressionNodeType.FunctionModuloDivision:
			case ExpressionNodeType.FunctionIntegerDivision:
				break;
			default:
				throw new ArgumentOutOfRangeException("nodeType", "Unexpected node type = " + nodeType.ToString());
			}

			return new Expression(specific, null)
			{
				_nodeType = nodeType,
				_children = new ReadOnlyCollection<Expression>(children)
			};
		}

		public static Expression CreateSpecific(IExpressionSpecific specific)
		{
			return new Expression(specific, null)
			{
				_nodeType = ExpressionNodeType.Specific
			};
		}

		/// <summary>
		/// With no specific object, the evaluation walks skip state merging and pass the state
		/// unchanged to the chain object.
		/// </summary>
		public static Expression CreateChain(IExpressionSpecific chainExpression)
		{
			return new Expression(null, chainExpression)
			{
				_nodeType = ExpressionNodeType.ChainStat
			};
		}

		/// <summary>
		/// The defaults describe a literal zero with empty strings and no children; the factories
		/// and the loader overwrite the kind afterwards.
		/// </summary>
		private Expression(IExpressionSpecific specific, IExpressionSpecific chainExpression)
		{
			_nodeType = ExpressionNodeType.ValueLiteral;
			_name = "";
			_literalValue = 0.0;
			_sortable = false;
			_sortTitle = "";
			_benchmarkSetName = "";
			_referencedName = "";
			_children = _emptyChildren;

			_nodeSpecific = specific;
			_chainStatExpression = chainExpression;
		}

		public ExpressionNodeType NodeType
		{
			get { return _nodeType; }
		}

		public ReadOnlyCollection<Expression> Children
		{
			get { return _children; }
		}

		public double LiteralValue
		{
			get { return _literalValue; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public bool Sortable
		{
			get { return _sortable;  }
			set { _sortable = value; }
		}

		public string SortTitle
		{
			get { return _sortTitle; }
			set { _sortTitle = value; }
		}

		public string BenchmarkSetName
		{
			get { return _benchmarkSetName;  }
			set { _benchmarkSetName = value; }
		}

		public IExpressionBenchmarkSet BenchmarkSet
		{
			get { return _benchmarkSet; }
		}

		public IExpressionSpecific Specific
		{
			get { return _nodeSpecific; }
		}

		public IExpressionSpecific ChainExpression
		{
			get { return _chainStatExpression; }
		}

		#region Serialize
		/// <summary>
		/// The steps run in a fixed order: read attributes, validate them, let the specific objects
		/// finish parsing, decide the node kind and child limits, read child elements, then expand
		/// any children produced by ParseType and check the counts.
		/// </summary>
		private void LoadFromXml(XmlReader reader, IExpressionSpecificFactory specificFactory, Dictionary<string, string> replacements)
		{
			if (reader.NodeType != XmlNodeType.Element || !string.Equals(reader.Name, ElementName, StringComparison.OrdinalIgnoreCase))
				throw new InvalidOperationException("Invalid node name = " + reader.Name);

			var type = (string)null;
			var value = (string)null;
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					string attributeName = reader.Name;
					string attributeValue = reader.Value;

					// Replaces each $token$ with its entry from replacements. Example: for "x$a$y"
					// with a mapped to "12", the '$' at index 1 and index 3 enclose "a", so the
					// value becomes "x12y". The next search starts at index 3, right after the
					// inserted text, so substituted text is never rescanned. A token with no entry
					// is left as is, and the search resumes after its closing '$'. A lone '$', or
					// a '$' as the last character, ends the scan.
					int attributeSearchStart = -1;
					for (;;)
					{
						int replacementIndex = attributeValue.IndexOf('$', attributeSearchStart + 1);
						if (replacementIndex < 0 || replacementIndex == (attributeValue.Length - 1))
							break;

						int replacementEndIndex = attributeValue.IndexOf('$', replacementIndex + 1);
						if (replacementEndIndex < 0)
							break;
						attributeSearchStart = replacementEndIndex;

						string replacement = attributeValue.Substring(replacementIndex + 1, replacementEndIndex - replacementIndex - 1);
						string replaceValue = null;
						if (replacements != null)
							replacements.TryGetValue(replacement, out replaceValue);
						if (replaceValue != null)
						{
							attributeValue = attributeValue.Substring(0, replacementIndex) + replaceValue + attributeValue.Substring(replacementEndIndex + 1);
							attributeSearchStart = replacementIndex + replaceValue.Length - 1;
						}
					}

					// Known attribute names fill the node itself. Every other attribute goes to
					// the specific object and, when present, to the chain object; both see the
					// same name and value, and their return values are ignored.
					switch (attributeName)
					{
					case _attributeType:
						type = attributeValue;
						break;

					case _attributeName:
						_name = attributeValue;
						break;

					case _attributeValue:
						value = attributeValue;
						break;

					case _attributeSortable:
						_sortable = AlvoTix.CToTF(attributeValue);
						break;

					case _attributeSortTitle:
						_sortTitle = attributeValue;
						break;

					case _attributeBenchmarkSetName:
						_benchmarkSetName = attributeValue;
						break;

					default:
						_nodeSpecific.ParseAttribute(attributeName, attributeValue);
						if (_chainStatExpression != null)
							_chainStatExpression.ParseAttribute(attributeName, attributeValue);
						break;
					}
				} while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}

			// Every node needs a type, and a sortable node also needs a sortTitle, which SaveToXml
			// writes back alongside sortable.
			if (string.IsNullOrEmpty(type))
				throw new InvalidOperationException("Type not set");
			if (_sortable && string.IsNullOrEmpty(_sortTitle))
				throw new InvalidOperationException("Sort title not set");

			// PostParse runs after all attributes are read and before ParseType, so the specific
			// objects can check attribute combinations first; a false result aborts the load.
			if (!_nodeSpecific.PostParse())
				throw new InvalidOperationException("Failed to parse expression node");
			if (_chainStatExpression != null && !_chainStatExpression.PostParse())
				throw new InvalidOperationException("Failed to parse chainStat expression node");

			// Both limits default to 0, so literal, match-count, reference and plain specific
			// nodes accept no child expression elements. A maxChildren of -1 means there is no
			// upper bound.
			int minChildren = 0, maxChildren = 0;
			IList<IExpressionSpecific> childSpecificExpressions = null;			// replaces children
			switch (type.ToLowerInvariant())
			{
			case _nodeTypeLiteral:
				if (string.IsNullOrEmpty(value))
					throw new InvalidOperationException("Literal value not set");

				_nodeType = ExpressionNodeType.ValueLiteral;
				// The invariant culture makes "1.5" parse the same on any machine; a malformed
				// value throws FormatException.
				_literalValue = double.Parse(value, CultureInfo.InvariantCulture);
				break;
				
			// Compared against a lowercase literal because type was lowercased; the mixed-case
			// constant is used only when saving.
			case "matchcount":
				_nodeType = ExpressionNodeType.ValueMatchCount;
				break;

			case _nodeTypeFunction:
				{
					if (string.IsNullOrEmpty(value))
						throw new InvalidOperationException("Function value not set");

					// Every function needs at least one child and has no upper limit; with a
					// single child the function just yields that child's value.
					switch (value)
					{
					case _functionAddition:
						_nodeType = ExpressionNodeType.FunctionAddition;
						minChildren = 1;
						maxChildren = -1;
						break;

					case _functionSubtraction:
						_nodeType = ExpressionNodeType.FunctionSubtraction;
						minChildren = 1;
						maxChildren = -1;
						break;

					case _functionMultiplication:
						_nodeType = ExpressionNodeType.FunctionMultiplication;
						minChildren = 1;
						maxChildren = -1;
						break;

					case _functionDivision:
						_nodeType = ExpressionNodeType.FunctionDivision;
						minChildren = 1;
						maxChildren = -1;
						break;

					case _functionModuloDivision:
						_nodeType = ExpressionNodeType.FunctionModuloDivision;
						minChildren = 1;
						maxChildren = -1;
						break;

					case _functionIntegerDivision:
						_nodeType = ExpressionNodeType.FunctionIntegerDivision;
						minChildren = 1;
						maxChildren = -1;
						break;

					default:
						throw new InvalidOperationException("Unexpected function = '" + value + "'");
					}
				}
				break;

			case _nodeTypeReference:
				{
					// Only the name is kept here; ResolveReferences looks up the target later.
					_nodeType = ExpressionNodeType.FormulaReference;
					if (string.IsNullOrEmpty(value))
						throw new InvalidOperationException("Reference value not set");
					_referencedName = value;
				}
				break;

			default:
				// Unknown types starting with "chain", in any case, go to the chain object and all
				// others go to the specific object. Either may return child specific objects that
				// stand in for XML children.
				if (type.StartsWith("chain", StringComparison.OrdinalIgnoreCase))
				{
					if (!_chainStatExpression.ParseType(type, value, out childSpecificExpressions))
						throw new InvalidOperationException("Unknown expression type = '" + type + "'");

					_nodeType = ExpressionNodeType.ChainStat;
				}
				else
				{
					if (!_nodeSpecific.ParseType(type, value, out childSpecificExpressions))
						throw new InvalidOperationException("Unknown expression type = '" + type + "'");

					_nodeType = ExpressionNodeType.Specific;
				}
				break;
			}

			Expression[] childArray = null;
			int childCount = 0;
			// For a non-empty element, Read moves onto its first content node. Each nested
			// expression element is loaded recursively, which also moves the reader past it. Other
			// elements are skipped whole, and text, comments or whitespace are stepped over, until
			// the parent's end tag.
			if (!reader.IsEmptyElement)
			{
				reader.Read();

				for (;;)
				{
					if (reader.NodeType == XmlNodeType.None || reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name == ElementName)
						{
							// Storage starts at two slots and doubles when full (2, 4, 8 and so
							// on), then is trimmed to childCount once loading ends.
							if (childArray == null)
								childArray = new Expression[2];
							else if (childArray.Length <= childCount)
								Array.Resize(ref childArray, 2 * childCount);

							childArray[childCount] = CreateFromXml(reader, specificFactory, replacements);
							childCount += 1;
						}
						else
						{
							reader.Skip();
						}
					}
					else
					{
						reader.Read();
					}
				}
			}
			// Consumes the end tag, or the empty element itself, leaving the reader after this
			// node as CreateFromXml requires.
			reader.Read();

			// Generated children turn this node into an addition over one leaf per generated
			// object, and each leaf keeps the original kind. Example: a Specific type whose
			// ParseType yields three objects becomes FunctionAddition over three Specific leaves,
			// summing their values. Mixing generated children with XML children throws.
			if (childSpecificExpressions != null && childSpecificExpressions.Count > 0)
			{
				if (childCount != 0)
					throw new InvalidOperationException("Illegal node with both child nodes and child specific nodes");

				childCount = childSpecificExpressions.Count;
				childArray = new Expression[childCount];
				for (int childIndex = 0; childIndex < childCount; ++childIndex)
				{
					IExpressionSpecific specific;
					IExpressionSpecific chainExpression;
					switch (_nodeType)
					{
					case ExpressionNodeType.ChainStat:
						// Chain leaves still get a new specific object from the factory, so state
						// merging in Evaluate works for them as it does for loaded nodes.
						specific = specificFactory.CreateSpecific();
						chainExpression = childSpecificExpressions[childIndex];
						break;

					case ExpressionNodeType.Specific:
						specific = childSpecificExpressions[childIndex];
						chainExpression = null;
						break;

					default:
						throw new InvalidOperationException("Unexpected node type with child specific nodes = " + _nodeType.ToString());
					}

					childArray[childIndex] = new Expression(specific, chainExpression) { _nodeType = this._nodeType };
				}

				_nodeType = ExpressionNodeType.FunctionAddition;
				minChildren = 1;
				maxChildren = -1;
			}

			// Example: a "+" function with no children fails the minimum of 1, and a literal with
			// one child fails the maximum of 0.
			if (minChildren >= 0 && childCount < minChildren)
				throw new InvalidOperationException("Invalid child node count for " + type + " " + value + " node (too small) = " + childCount);
			if (maxChildren >= 0 && childCount > maxChildren)
				throw new InvalidOperationException("Invalid child node count for " + type + " " + value + " node (too large) = " + childCount);

			if (childCount > 0)
			{
				// Trims the doubled buffer so Children.Count equals the number of children read.
				Array.Resize(ref childArray, childCount);
				_children = new ReadOnlyCollection<Expression>(childArray);
			}
			else
			{
				_children = _emptyChildren;
			}
		}
		#endregion

		#region Resolve references
		/// <summary>
		/// parentExpressions is the stack of ancestors on the current path and must start empty at
		/// the root. Each call pushes itself before recursing and pops afterwards, so the list
		/// returns to its starting contents. Because a resolved reference becomes a child, the walk
		/// continues into the referenced expression, and an expression reached again through its
		/// own descendants throws.
		/// </summary>
		public void ResolveReferences(IExpressionParent parent, IList<Expression> parentExpressions)
		{
			CheckForCircularReference(parentExpressions);

			// Only unresolved references are looked up, so calling this again keeps the existing
			// link. The returned expression becomes the only child.
			if (_nodeType == ExpressionNodeType.FormulaReference && _children.Count == 0)
			{
				var referenceExpression = parent.FindBaseExpressionByName(_referencedName);
				if (referenceExpression == null)
					throw new InvalidOperationException("Missing referenced name = '" + _referencedName + "'");

				_children = new ReadOnlyCollection<Expression>(new Expression[] { referenceExpression });
			}

			// Any node kind that names a benchmark set gets it resolved; a name that is not found
			// throws.
			if (!string.IsNullOrEmpty(_benchmarkSetName))
			{
				var benchmarkSet = parent.FindBenchmarkSetByName(_benchmarkSetName);
				if (benchmarkSet == null)
					throw new InvalidOperationException("Missing referenced benchmark set = '" + _benchmarkSetName + "'");

				_benchmarkSet = benchmarkSet;
			}

			parentExpressions.Add(this);
			foreach (var c in _children)
				c.ResolveReferences(parent, parentExpressions);
			parentExpressions.RemoveAt(parentExpressions.Count - 1);
		}

		/// <summary>
		/// Pre-order walk: the visitor sees a node before its children, while the stack holds only
		/// that node's ancestors. parentAllowsAverages reaches every descendant unchanged. After
		/// ResolveReferences, a referenced expression is visited again under each reference to it.
		/// </summary>
		public void VisitExpressions(IExpressionVisitor visitor, bool parentAllowsAverages, IList<Expression> parentExpressions)
		{
			CheckForCircularReference(parentExpressions);

			visitor.Visit(this, parentAllowsAverages, parentExpressions);

			parentExpressions.Add(this);
			foreach (var c in _children)
				c.VisitExpressions(visitor, parentAllowsAverages, parentExpressions);
			parentExpressions.RemoveAt(parentExpressions.Count - 1);
		}

		/// <summary>
		/// Expression does not override Equals, so Contains tests for the same instance. The
		/// message includes the name and the referenced name when they are set.
		/// </summary>
		private void CheckForCircularReference(IList<Expression> parentExpressions)
		{
			if (parentExpressions.Contains(this))
			{
				var sb = new StringBuilder("Found circular reference on expression");
				string separator = " ";
				if (!string.IsNullOrEmpty(_name))
				{
					sb.Append(separator).Append("name = ").Append(_name);
					separator = ", ";
				}
				if (!string.IsNullOrEmpty(_referencedName))
				{
					sb.Append(separator).Append("referenced name = ").Append(_referencedName);
					separator = ", ";
				}
				throw new InvalidOperationException(sb.ToString());
			}
		}
		#endregion

		#region Evaluate
		/// <summary>
		/// State flows down the tree: each node merges the state it receives through its specific
		/// object and hands the result to its children. A null merged state makes the node count as
		/// zero without error, which lets a specific object exclude a branch.
		/// </summary>
		public double Evaluate(ExpressionEnvironment environment, IExpressionState state, out bool isError)
		{
			var mergedState = _nodeSpecific != null ? _nodeSpecific.MergeState(state) : state;
			if (mergedState == null)
			{
				isError = false;
				return 0.0;
			}

			switch (_nodeType)
			{
			case ExpressionNodeType.ValueLiteral:
				isError = false;
				return _literalValue;

			case ExpressionNodeType.ValueMatchCount:
				isError = false;
				return environment.MatchCount;

			// All arithmetic kinds handle errors this way: a failing first child still supplies
			// its value and sets isError, while a failing later child is left out but also sets
			// isError. Example: children 5, error, 3 give 8 with isError true. An empty child list
			// gives 0 with an error.
			case ExpressionNodeType.FunctionAddition:
				{
					if (_children.Count > 0)
					{
						double result = _children[0].Evaluate(environment, mergedState, out isError);
						for (int childIndex = 1; childIndex < _children.Count; ++childIndex)
						{
							bool childError;
							double childValue = _children[childIndex].Evaluate(environment, mergedState, out childError);
							if (childError)
							{
								isError = true;
							}
							else
							{
								result += childValue;
							}
						}
						return result;
					}
					isError = true;
					return 0.0;
				}

			case ExpressionNodeType.FunctionSubtraction:
				{
					if (_children.Count > 0)
					{
						double result = _children[0].Evaluate(environment, mergedState, out isError);
						for (int childIndex = 1; childIndex < _children.Count; ++childIndex)
						{
							bool childError;
							double childValue = _children[childIndex].Evaluate(environment, mergedState, out childError);
							if (childError)
							{
								isError = true;
							}
							else
							{
								result -= childValue;
							}
						}
						return result;
					}
					isError = true;
					return 0.0;
				}

			case ExpressionNodeType.FunctionMultiplication:
				{
					if (_children.Count > 0)
					{
						double result = _children[0].Evaluate(environment, mergedState, out isError);
						for (int childIndex = 1; childIndex < _children.Count; ++childIndex)
						{
							bool childError;
							double childValue = _children[childIndex].Evaluate(environment, mergedState, out childError);
							if (childError)
							{
								isError = true;
							}
							else
							{
								result *= childValue;
							}
						}
						return result;
					}
					isError = true;
					return 0.0;
				}

			// A zero divisor is skipped and flagged like a failing child. Example: 12 / 0 / 3
			// gives 4 with isError true.
			case ExpressionNodeType.FunctionDivision:
				{
					if (_children.Count > 0)
					{
						double result = _children[0].Evaluate(environment, mergedState, out isError);
						for (int childIndex = 1; childIndex < _children.Count; ++childIndex)
						{
							bool childError;
							double childValue = _children[childIndex].Evaluate(environment, mergedState, out childError);
							if (childError)
							{
								isError = true;
							}
							else if (childValue == 0.0)
							{
								isError = true;
							}
							else
							{
								result /= childValue;
							}
						}
						return result;
					}
					isError = true;
					return 0.0;
				}

			// Values are rounded with Math.Round's default to-even midpoint rule, so 2.5 becomes
			// 2, and they must fit in an Int32 or the error flag is set. The remainder keeps the
			// dividend's sign: 7.6 mod 3 is 8 % 3 = 2, and -7 mod 3 is -1. If the first child
			// fails, the result starts from 0.
			case ExpressionNodeType.FunctionModuloDivision:
				{
					isError = false;
					if (_children.Count > 0)
					{
						int result = 0;
						double firstValue = _children[0].Evaluate(environment, mergedState, out isError);
						if (!isError)
						{
							firstValue = Math.Round(firstValue);
							if (firstValue < Int32.MinValue
								|| firstValue > Int32.MaxValue)
							{
								isError = true;
							}
							else
							{
								result = checked((int)firstValue);
							}
						}
						for (int childIndex = 1; childIndex < _children.Count; ++childIndex)
						{
							bool childError;
							double childValue = _children[childIndex].Evaluate(environment, mergedState, out childError);
							if (childError)
							{
								isError = true;
							}
							else
							{
								childValue = Math.Round(childValue);
								if (childValue == 0.0)
								{
									isError = true;
								}
								else if (childValue < Int32.MinValue
									|| childValue > Int32.MaxValue)
								{
									isError = true;
								}
								else
								{
									result %= checked((int)childValue);
								}
							}
						}
						return result;
					}
					isError = true;
					return 0.0;
				}

			// Uses the same rounding and range checks as modulo, then integer division truncates
			// toward zero: 17 \ 5 gives 3, and -7 \ 2 gives -3. A zero or out-of-range divisor is
			// skipped with the error flag set.
			case ExpressionNodeType.FunctionIntegerDivision:
				{
					if (_children.Count > 0)
					{
						int result = 0;
						double firstValue = _children[0].Evaluate(environment, mergedState, out isError);
						if (!isError)
						{
							firstValue = Math.Round(firstValue);
							if (firstValue < Int32.MinValue
								|| firstValue > Int32.MaxValue)
							{
								isError = true;
							}
							else
							{
								result = checked((int)firstValue);
							}
						}
						for (int childIndex = 1; childIndex < _children.Count; ++childIndex)
						{
							bool childError;
							double childValue = _children[childIndex].Evaluate(environment, mergedState, out childError);
							if (childError)
							{
								isError = true;
							}
							else
							{
								childValue = Math.Round(childValue);
								if (childValue == 0.0)
								{
									isError = true;
								}
								else if (childValue < Int32.MinValue
									|| childValue > Int32.MaxValue)
								{
									isError = true;
								}
								else
								{
									result /= checked((int)childValue);
								}
							}
						}
						return result;
					}
					isError = true;
					return 0.0;
				}

			// ResolveReferences must have run first; before that _children is empty and indexing
			// it throws.
			case ExpressionNodeType.FormulaReference:
				return _children[0].Evaluate(environment, mergedState, out isError);

			// Chain and specific leaves receive the merged state, but not the environment's match
			// count.
			case ExpressionNodeType.ChainStat:
				return _chainStatExpression.Evaluate(mergedState, out isError);

			case ExpressionNodeType.Specific:
				return _nodeSpecific.Evaluate(mergedState, out isError);

			default:
				throw new InvalidOperationException("Unexpected node type = " + _nodeType.ToString());
			}
		}

		/// <summary>
		/// Function nodes join their children's non-empty clauses with OR, whatever the arithmetic
		/// operator. With two or more clauses each is wrapped in parentheses, so clauses a and b
		/// give "(a) OR (b)"; a lone clause is returned bare, and none gives an empty string.
		/// Literals and match counts contribute nothing.
		/// </summary>
		public string EvaluateHyperlink(IExpressionState state, ExpressionSqlFormatOptions sqlFormatOptions)
		{
			var mergedState = _nodeSpecific != null ? _nodeSpecific.MergeState(state) : state;
			if (mergedState == null)
				return "";

			switch (_nodeType)
			{
			case ExpressionNodeType.ValueLiteral:
			case ExpressionNodeType.ValueMatchCount:
				return "";

			case ExpressionNodeType.FunctionAddition:
			case ExpressionNodeType.FunctionSubtraction:
			case ExpressionNodeType.FunctionMultiplication:
			case ExpressionNodeType.FunctionDivision:
			case ExpressionNodeType.FunctionModuloDivision:
			case ExpressionNodeType.FunctionIntegerDivision:
				{
					var subClauses = new string[_children.Count];
					int subClauseCount = 0;
					for (int childIndex = 0; childIndex < _children.Count; ++childIndex)
					{
						// Slots fill from the front: an empty clause is overwritten by the next
						// child, so the first subClauseCount slots hold the kept clauses in child
						// order.
						subClauses[subClauseCount] = _children[childIndex].EvaluateHyperlink(mergedState, sqlFormatOptions);
						if (!string.IsNullOrEmpty(subClauses[subClauseCount]))
							++subClauseCount;
					}

					var sb = new StringBuilder();
					switch (subClauseCount)
					{
					case 0:
						break;
					case 1:
						sb.Append(subClauses[0]);
						break;
					default:
						{
							string separator = "";
							for (int c = 0; c < subClauseCount; ++c)
							{
								sb.Append(separator).Append('(').Append(subClauses[c]).Append(')');
								separator = " OR ";
							}
						}
						break;
					}
					return sb.ToString();
				}

			case ExpressionNodeType.FormulaReference:
				return _children[0].EvaluateHyperlink(mergedState, sqlFormatOptions);

			case ExpressionNodeType.Specific:
				return _nodeSpecific.EvaluateHyperlink(mergedState, sqlFormatOptions);

			case ExpressionNodeType.ChainStat:
				return _chainStatExpression.EvaluateHyperlink(mergedState, sqlFormatOptions);

			default:
				throw new InvalidOperationException("Unexpected node type = " + _nodeType.ToString());
			}
		}

		/// <summary>
		/// Stops at the first predicate that returns true; an empty collection gives false.
		/// </summary>
		public static bool AnyPredicate<RecordData>(ICollection<Predicate<RecordData>> children, RecordData data)
		{
			foreach (var p in children)
				if (p(data))
					return true;
			return false;
		}

		/// <summary>
		/// Returns null for no predicates, meaning no filter, and the single predicate itself for
		/// one. Otherwise it returns a delegate that captures the list itself, so later changes to
		/// the list change its behaviour.
		/// </summary>
		public static Predicate<RecordData> CreateAnyPredicate(IList<Predicate<RecordData>> children)
		{
			if (children.Count == 0)
				return null;
			if (children.Count == 1)
				return children[0];

			return data => AnyPredicate(children, data);
		}

		/// <summary>
		/// Stops at the first false; an empty collection gives true.
		/// </summary>
		public static bool AllPredicate<RecordData>(ICollection<Predicate<RecordData>> children, RecordData data)
		{
			foreach (var p in children)
			{
				if (!p(data))
					return false;
			}
			return true;
		}

		public static Predicate<RecordData> CreateAllPredicate(IList<Predicate<RecordData>> children)
		{
			if (children.Count == 0)
				return null;
			if (children.Count == 1)
				return children[0];

			return data => AllPredicate(children, data);
		}

		/// <summary>
		/// Mirrors EvaluateHyperlink: null means the branch places no condition. Function nodes
		/// combine their children's non-null predicates with CreateAnyPredicate, so a record
		/// matches if any child's predicate accepts it.
		/// </summary>
		public Predicate<RecordData> EvaluatePredicate(IExpressionState state)
		{
			var mergedState = _nodeSpecific != null ? _nodeSpecific.MergeState(state) : state;
			if (mergedState == null)
				return null;

			switch (_nodeType)
			{
			case ExpressionNodeType.ValueLiteral:
			case ExpressionNodeType.ValueMatchCount:
				return null;

			case ExpressionNodeType.FunctionAddition:
			case ExpressionNodeType.FunctionSubtraction:
			case ExpressionNodeType.FunctionMultiplication:
			case ExpressionNodeType.FunctionDivision:
			case ExpressionNodeType.FunctionModuloDivision:
			case ExpressionNodeType.FunctionIntegerDivision:
				{
					var predicates = new Predicate<RecordData>[_children.Count];
					int predicateCount = 0;
					for (int childIndex = 0; childIndex < _children.Count; ++childIndex)
					{
						predicates[predicateCount] = _children[childIndex].EvaluatePredicate(mergedState);
						if (predicates[predicateCount] != null)
							++predicateCount;
					}

					switch (predicateCount)
					{
					case 0:
						return null;

					case 1:
						return predicates[0];

					default:
						// Trims to the kept predicates so the combined delegate never calls the
						// null slots left at the end.
						Array.Resize(ref predicates, predicateCount);
						return CreateAnyPredicate(predicates);
					}
				}

			case ExpressionNodeType.FormulaReference:
				return _children[0].EvaluatePredicate(mergedState);

			case ExpressionNodeType.Specific:
				return _nodeSpecific.EvaluatePredicate(mergedState);

			case ExpressionNodeType.ChainStat:
				return _chainStatExpression.EvaluatePredicate(mergedState);

			default:
				throw new InvalidOperationException("Unexpected node type = " + _nodeType.ToString());
			}
		}

		/// <summary>
		/// Depth-first, parent before children and children in order; returns the first node marked
		/// sortable, or null when none is.
		/// </summary>
		public Expression GetFirstSortExpression()
		{
			if (_sortable)
				return this;

			foreach (var child in _children)
			{
				var sortExp = child.GetFirstSortExpression();
				if (sortExp != null)
					return sortExp;
			}
			return null;
		}

		/// <summary>
		/// Returns the one node in this subtree whose benchmark set was resolved, or null when
		/// there is none or more than one. A child subtree holding two or more already reports
		/// null, which counts here as none, so this node can still return a single match found
		/// elsewhere. Before ResolveReferences this returns null.
		/// </summary>
		public Expression GetSingleExpressionWithBenchmarkSet()
		{
			Expression benchExpression = null;

			// Look at this one
			if (_benchmarkSet != null)
				benchExpression = this;

			// Combine with children
			foreach (var child in _children)
			{
				var childExpression = child.GetSingleExpressionWithBenchmarkSet();
				if (childExpression != null)
				{
					if (benchExpression == null)
						benchExpression = childExpression;
					else
						return null;
				}
			}
			return benchExpression;
		}
		#endregion

		#region Serialize
		/// <summary>
		/// Writes type and value first, then the name, sort and benchmark attributes, then the
		/// specific objects' own attributes, then the children. Reference nodes write only the
		/// target name and not their resolved child, so reading the XML back yields an unresolved
		/// reference.
		/// </summary>
		public void SaveToXml(XmlWriter writer)
		{
			writer.WriteStartElement(ElementName);

			switch (_nodeType)
			{
			case ExpressionNodeType.ValueLiteral:
				writer.WriteAttributeString(_attributeType, _nodeTypeLiteral);
				// The invariant culture matches the parse in LoadFromXml, so the value
				// round-trips.
				writer.WriteAttributeString(_attributeValue, _literalValue.ToString(CultureInfo.InvariantCulture));
				break;

			case ExpressionNodeType.ValueMatchCount:
				writer.WriteAttributeString(_attributeType, _nodeTypeMatchCount);
				break;

			case ExpressionNodeType.FunctionAddition:
			case ExpressionNodeType.FunctionSubtraction:
			case ExpressionNodeType.FunctionMultiplication:
			case ExpressionNodeType.FunctionDivision:
			case ExpressionNodeType.FunctionModuloDivision:
			case ExpressionNodeType.FunctionIntegerDivision:
				writer.WriteAttributeString(_attributeType, _nodeTypeFunction);
				switch (_nodeType)
				{
				case ExpressionNodeType.FunctionAddition:
					writer.WriteAttributeString(_attributeValue, _functionAddition);
					break;

				case ExpressionNodeType.FunctionSubtraction:
					writer.WriteAttributeString(_attributeValue, _functionSubtraction);
					break;

				case ExpressionNodeType.FunctionMultiplication:
					writer.WriteAttributeString(_attributeValue, _functionMultiplication);
					break;

				case ExpressionNodeType.FunctionDivision:
					writer.WriteAttributeString(_attributeValue, _functionDivision);
					break;

				case ExpressionNodeType.FunctionModuloDivision:
					writer.WriteAttributeString(_attributeValue, _functionModuloDivision);
					break;

				case ExpressionNodeType.FunctionIntegerDivision:
					writer.WriteAttributeString(_attributeValue, _functionIntegerDivision);
					break;

				default:
					throw new InvalidOperationException("Unexpected node type = " + _nodeType.ToString());
				}
				break;

			case ExpressionNodeType.FormulaReference:
				writer.WriteAttributeString(_attributeType, _nodeTypeReference);
				writer.WriteAttributeString(_attributeValue, _referencedName);
				break;

			case ExpressionNodeType.Specific:
				{
					string type = null;
					string value = null;
					if (!_nodeSpecific.TypeToString(ref type, ref value))
						throw new InvalidOperationException("Did not get type from specific node");

					writer.WriteAttributeString(_attributeType, type);
					if (!string.IsNullOrEmpty(value))
						writer.WriteAttributeString(_attributeValue, value);
				}
				break;

			case ExpressionNodeType.ChainStat:
				{
					string type = null;
					string value = null;
					if (!_chainStatExpression.TypeToString(ref type, ref value))
						throw new InvalidOperationException("Did not get type from chain node");

					writer.WriteAttributeString(_attributeType, type);
					if (!string.IsNullOrEmpty(value))
						writer.WriteAttributeString(_attributeValue, value);
					// For chain nodes both the chain object and, further down, the specific object
					// may write attributes; on reading back, each unrecognised attribute is
					// offered to both.
					_chainStatExpression.SaveAttributesToXml(writer);
				}
				break;

			default:
				throw new InvalidOperationException("Unexpected node type = " + _nodeType.ToString());
			}

			if (!string.IsNullOrEmpty(_name))
				writer.WriteAttributeString(_attributeName, _name);

			if (_sortable)
			{
				// sortable is written only when set, and an absent attribute reads back as false.
				writer.WriteAttributeString(_attributeSortable, "true");
				writer.WriteAttributeString(_attributeSortTitle, _sortTitle);
			}

			if (!string.IsNullOrEmpty(_benchmarkSetName))
				writer.WriteAttributeString(_attributeBenchmarkSetName, _benchmarkSetName);

			if (_nodeSpecific != null)
				_nodeSpecific.SaveAttributesToXml(writer);

			if (_nodeType != ExpressionNodeType.FormulaReference)
				for (int childIndex = 0; childIndex < _children.Count; ++childIndex)
					_children[childIndex].SaveToXml(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies the tree by writing it to XML and reading it back with new specific objects from
		/// the factory, with no replacements applied. References and benchmark sets are not carried
		/// over, so the copy needs ResolveReferences before it is evaluated.
		/// </summary>
		public Expression Clone(IExpressionSpecificFactory specificFactory)
		{
			var sw = new StringWriter();
			using (var xw = XmlWriter.Create(sw))
				SaveToXml(xw);

			using (var xr = XmlReader.Create(new StringReader(sw.ToString())))
			{
				// A new XmlReader starts before the first node; Read and MoveToContent move it
				// onto the root expression element that LoadFromXml requires.
				if (xr.NodeType == XmlNodeType.None)
				{
					xr.Read();
					xr.MoveToContent();
				}
				return CreateFromXml(xr, specificFactory, null);
			}
		}
		#endregion
	}

	/// <summary>
	/// Holds values shared by a whole evaluation rather than merged per node; MatchCount is what
	/// ValueMatchCount nodes return.
	/// </summary>
	public sealed class ExpressionEnvironment
	{
		private readonly double _matchCount;

		public ExpressionEnvironment(double matchCount)
		{
			_matchCount = matchCount;
		}

		public double MatchCount
		{
			get { return _matchCount; }
		}
	}

	/// <summary>
	/// The kind of a node, which decides how Evaluate, EvaluateHyperlink, EvaluatePredicate and
	/// SaveToXml treat it.
	/// </summary>
	public enum ExpressionNodeType
	{
		ValueLiteral,
		ValueMatchCount,
		FunctionAddition,
		FunctionSubtraction,
		FunctionMultiplication,
		FunctionDivision,
		FunctionModuloDivision,
		FunctionIntegerDivision,
		FormulaReference,
		ChainStat,
		Specific,
	}

	/// <summary>
	/// Passed unchanged through EvaluateHyperlink to the specific objects, which build the actual
	/// clauses.
	/// </summary>
	public sealed class ExpressionSqlFormatOptions
	{
		public string BitwiseAndOperator { get; }

		public string BitwiseAndFunction { get; }

		public ExpressionSqlFormatOptions(string bitwiseAndOperator, string bitwiseAndFunction)
		{
			BitwiseAndOperator = bitwiseAndOperator;
			BitwiseAndFunction = bitwiseAndFunction;
		}
	}

	/// <summary>
	/// Lookups used by ResolveReferences; a null result from either method makes resolution throw.
	/// </summary>
	public interface IExpressionParent
	{
		Expression FindBaseExpressionByName(string name);

		IExpressionBenchmarkSet FindBenchmarkSetByName(string name);
	}

	/// <summary>
	/// Each method is called once per loaded node, and CreateSpecific is called again for each
	/// chain leaf produced by ParseType.
	/// </summary>
	public interface IExpressionSpecificFactory
	{
		IExpressionSpecific CreateSpecific();

		IExpressionSpecific CreateChain();
	}

	/// <summary>
	/// Supplies the behaviour behind Specific and ChainStat nodes. While loading, the order is
	/// ParseAttribute for each unknown attribute, then PostParse, then ParseType for an
	/// unrecognised type. The loader throws when PostParse or ParseType returns false.
	/// </summary>
	public interface IExpressionSpecific
	{
		bool ParseAttribute(string name, string value);

		bool PostParse();

		/// <summary>
		/// Child objects returned here make the loader turn the node into an addition over
		/// generated leaves.
		/// </summary>
		bool ParseType(string type, string value, out IList<IExpressionSpecific> childSpecificExpressions);

		/// <summary>
		/// SaveToXml throws when this returns false, and it does not write an empty value.
		/// </summary>
		bool TypeToString(ref string type, ref string value);

		/// <summary>
		/// A null return makes the node count as zero and produce no clause and no predicate.
		/// </summary>
		IExpressionState MergeState(IExpressionState state);

		double Evaluate(IExpressionState mergedState, out bool isError);

		string EvaluateHyperlink(IExpressionState mergedState, ExpressionSqlFormatOptions sqlFormatOptions);

		Predicate<RecordData> EvaluatePredicate(IExpressionState mergedState);

		void SaveAttributesToXml(XmlWriter writer);
	}

	public interface IExpressionState
	{
		string Serialize();

		bool Deserialize(string value);

		IExpressionState Clone();
	}

	public interface IExpressionBenchmarkSet
	{
		IExpressionBenchmark FindBenchmark(double value);
	}

	public interface IExpressionBenchmark
	{
		int BackColorArgb { get; }

		int ForeColorArgb { get; }
	}

	public interface IExpressionVisitor
	{
		/// <summary>
		/// Called for each node in pre-order by VisitExpressions.
		/// </summary>
		void Visit(Expression expression, bool parentAllowsAverages, IList<Expression> parentExpressions);
	}
}
