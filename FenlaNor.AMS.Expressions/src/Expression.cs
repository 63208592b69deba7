/*
 * Parses formula text into a tree of Expression nodes and then evaluates it, folds its constant
 * parts, turns it into SQL condition text, or works out which value ranges a given name is held
 * to. Parse and TryParse first clean the text, then give GrammarParser a grammar table and the
 * Create factory. GrammarParser calls Create to build each node and calls
 * TryParseIdentifierOrFunction for names and function calls; the external function set travels to
 * that hook as the grammar context. Evaluate and Simplify walk the tree against an
 * IExpressionNameTable, and Simplify swaps fully known subtrees for literal nodes.
 * ToSqlConditionInternal and GetNameStaticConditionValueRanges recurse the same way, and each
 * reports through an out flag whether every part could be handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using DalneTor.Parsing;

namespace FenlaNor.AMS.Expressions
{
	/// <summary>
	/// One node of a parsed formula. Which fields hold data depends on _nodeType: Name and Function
	/// nodes use _name, Function nodes also use _function, literal and folded nodes use _value, and
	/// operator, Bracket and Function nodes use _children.
	/// </summary>
	public sealed class Expression
	{
		private readonly ExpressionNodeType _nodeType;
		private readonly string _name;
		/// <summary>
		/// Evaluator resolved once at parse time for Function nodes. Evaluate calls it directly, so
		/// the function lookup is never repeated.
		/// </summary>
		private readonly ExpressionFunctionEvaluator _function;
		/// <summary>
		/// Parsed value for String, Number and DateTime nodes, and for the literal nodes Simplify
		/// builds. It is left unset for other node types.
		/// </summary>
		private readonly ExpressionValue _value;
		/// <summary>
		/// Operand nodes in source order. Comparison and arithmetic nodes may hold more than two,
		/// and each one is applied left to right. Null for leaf nodes.
		/// </summary>
		private readonly Expression[] _children;

		/// <summary>
		/// Uses the full grammar. The external functions become the grammar context, so
		/// TryParseIdentifierOrFunction can look up names that the built-in ExpressionFunctions
		/// table does not know.
		/// </summary>
		public static Expression Parse(string formula, IExpressionFunctions externalFunctions)
		{
			formula = PreProcessFormulaText(formula);
			return (Expression)GrammarParser.Parse(formula, _grammar, Create, externalFunctions);
		}

		/// <summary>
		/// Same pipeline as Parse, but a failure comes back as false plus errorText. expression
		/// receives whatever object GrammarParser produced, cast to Expression.
		/// </summary>
		public static bool TryParse(string formula, IExpressionFunctions externalFunctions, out Expression expression, out string errorText)
		{
			formula = PreProcessFormulaText(formula);
			object expr;
			bool result = GrammarParser.TryParse(formula, _grammar, Create, externalFunctions, out expr, out errorText);
			expression = (Expression)expr;
			return result;
		}

		/// <summary>
		/// Uses _grammarForJoin, which accepts only And/Or, brackets, names and function calls. The
		/// context is null, so only built-in functions resolve.
		/// </summary>
		public static Expression ParseForJoin(string formula)
		{
			formula = PreProcessFormulaText(formula);
			return (Expression)GrammarParser.Parse(formula, _grammarForJoin, Create, null);
		}

		/// <summary>
		/// Non-throwing form of ParseForJoin. It uses the same restricted grammar and resolves no
		/// external functions.
		/// </summary>
		public static bool TryParseForJoin(string formula, out Expression expression, out string errorText)
		{
			formula = PreProcessFormulaText(formula);
			object expr;
			bool result = GrammarParser.TryParse(formula, _grammarForJoin, Create, null, out expr, out errorText);
			expression = (Expression)expr;
			return result;
		}

		/// <summary>
		/// Removes one leading '=' and replaces each character listed in quoteChars with an ASCII
		/// double quote, so the string grammar level can match the result. Null or empty input
		/// gives string.Empty. Text without '=' and without any listed character comes back as the
		/// same instance. With '=' and no listed character, the result is only the Substring after
		/// it.
		/// </summary>
		public static string PreProcessFormulaText(string formula)
		{
			if (string.IsNullOrEmpty(formula))
			{
				return string.Empty;
			}

			// start is both the copy position and the search position. It moves one past each
			// replaced character, so a character is never scanned twice.
			int start = 0;
			if (formula[0] == '=')
			{
				// Skip the leading "=" sign in the formula
				start = 1;
			}

			char[] quoteChars = new char[] { (char)0x201C, (char)0x201D, (char)0x201F, (char)0x275D, (char)0x275E };
			// The builder is created only when the first listed character is found, so the common
			// case makes no copy.
			StringBuilder sb = null;
			while (true)
			{
				int i = formula.IndexOfAny(quoteChars, start);
				if (i < 0)
				{
					// No more listed characters: the remaining tail is appended, or the text is
					// returned directly if nothing was replaced.
					if (sb != null)
					{
						sb.Append(formula, start, formula.Length - start);
						return sb.ToString();
					}
					else if (start > 0)
					{
						return formula.Substring(start);
					}
					else
					{
						return formula;
					}
				}

				if (sb == null)
				{
					sb = new StringBuilder(formula.Length);
				}

				// Copies the text before the match, then writes '"' in place of the matched
				// character.
				sb.Append(formula, start, i - start).Append('\"');
				start = i + 1;
			}
		}

		#region Parsing

		/// <summary>
		/// Node factory handed to GrammarParser. It copies the untyped children into an
		/// Expression[] and casts createContext to ExpressionFunctionEvaluator, so the context must
		/// be null or an evaluator. TryParseIdentifierOrFunction passes the evaluator here for
		/// Function nodes.
		/// </summary>
		private static object Create(int type, string value, object[] children, object createContext)
		{
			Expression[] expressionChildren = null;
			if (children != null)
			{
				expressionChildren = new Expression[children.Length];
				for (int i = 0; i < children.Length; i++)
				{
					expressionChildren[i] = (Expression)children[i];
				}
			}

			return new Expression((ExpressionNodeType)type, value, expressionChildren, (ExpressionFunctionEvaluator)createContext);
		}

		/// <summary>
		/// Recognizer for the Number grammar level. A token is accepted only when ParseNumber
		/// yields a value whose Type is Double.
		/// </summary>
		private static bool MatchNumber(string value)
		{
			return ParseNumber(value).Type == ExpressionValueType.Double;
		}

		/// <summary>
		/// A leading "0x" (any case) picks the hex path only. "0xZZ" gives Null and is never tried
		/// as a decimal. All other text is parsed as a double in invariant culture with exponents
		/// and thousands separators allowed, so "1,234.5" gives 1234.5. Unparsable text gives
		/// ExpressionValue.Null.
		/// </summary>
		private static ExpressionValue ParseNumber(string value)
		{
			// Special case for numbers in hex
			if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				int n;
				// NumberStyles.HexNumber accepts no prefix or sign, hence the Substring(2). Digit
				// strings that overflow an int fail and give Null.
				if (int.TryParse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out n))
				{
					return ExpressionValue.Create(n);
				}
			}
			else
			{
				double d;
				if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
				{
					// Return the parsed value
					return ExpressionValue.Create(d);
				}
			}

			// Not a number
			return ExpressionValue.Null;
		}

		private static bool MatchString(string value)
		{
			return ParseString(value).Type == ExpressionValueType.String;
		}

		/// <summary>
		/// Accepts only text wrapped in double quotes and returns the inner text. A pair of
		/// adjacent quotes inside it becomes one literal quote. Anything else gives Null.
		/// </summary>
		private static ExpressionValue ParseString(string value)
		{
			if ((value.Length < 2) || (value[0] != '\"') || (value[value.Length - 1] != '\"'))
			{
				return ExpressionValue.Null;
			}

			// Enhanced C++ double quote encoding using
			// doubled up quotes for literal quote marks.

			StringBuilder sb = new StringBuilder();
			// pendingQuote is true right after a kept quote, so the next quote is dropped. Trace
			// for inner text a""b: 'a' kept; first '"' kept, pending true; second '"' dropped,
			// pending false; 'b' kept, giving a"b. Three quotes in a row give two, and a lone
			// quote is kept.
			bool pendingQuote = false;
			for (int i = 1; i <= value.Length - 2; i++)
			{
				char ch = value[i];
				if (ch == '\"')
				{
					if (pendingQuote == false)
					{
						sb.Append(ch);
					}
					pendingQuote = !pendingQuote;
				}
				else
				{
					sb.Append(ch);
					pendingQuote = false;
				}
			}

			return ExpressionValue.Create(sb.ToString());
		}

		private static bool MatchDateTime(string value)
		{
			return ParseDateTime(value).Type == ExpressionValueType.DateTime;
		}

		/// <summary>
		/// Accepts only text wrapped in '#' and parses the inner part with the invariant culture
		/// and no style flags. A missing delimiter or unparsable text gives Null.
		/// </summary>
		private static ExpressionValue ParseDateTime(string value)
		{
			if ((value.Length < 2) || (value[0] != '#') || (value[value.Length - 1] != '#'))
			{
				return ExpressionValue.Null;
			}

			DateTime dt;
			if (DateTime.TryParse(value.Substring(1, value.Length - 2), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
			{
				return ExpressionValue.Create(dt);
			}

			return ExpressionValue.Null;
		}

		/// <summary>
		/// Matches the keyword NULL in any letter case, so "null" and "Null" both become Null
		/// nodes.
		/// </summary>
		private static bool MatchNull(string value)
		{
			return string.Equals(value, "NULL", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Custom grammar hook for names and function calls. It reads an optional [ ]-escaped name.
		/// If "(" follows, it parses a comma-separated argument list, each argument by a recursive
		/// parse with the same grammar. It then resolves the function and checks its argument
		/// count. Work happens on the local iSave, and tokenIndex moves past the consumed tokens
		/// only on success, so a failure leaves the caller's position unchanged.
		/// </summary>
		private static bool TryParseIdentifierOrFunction(string[] tokens, GrammarLevel[] grammar, NodeFactoryMethod nodeFactoryMethod, object grammarContext, out object expr, out string errorText, ref int tokenIndex)
		{
			IExpressionFunctions externalFunctions = (IExpressionFunctions)grammarContext;

			int iSave = tokenIndex;
			bool bracketed = false;
			// A leading "[" escapes the name, allowing text that is not a plain identifier.
			if (string.Equals(tokens[iSave], "["))
			{
				bracketed = true;
				iSave++;
				if (iSave >= tokens.Length)
				{
					expr = null;
					errorText = "Invalid name (missing name text)";
					return false;
				}
			}

			string name = tokens[iSave];
			// Unbracketed names must start with a letter or '_'. Bracketed names skip this check.
			if ((bracketed == false) && char.IsLetter(name[0]) == false && name[0] != '_')
			{
				expr = null;
				errorText = "Invalid name (invalid first character)";
				return false;
			}

			iSave++;
			if (bracketed)
			{
				// A bracketed name must be closed by "]" right after the name token.
				if ((iSave >= tokens.Length) || (tokens[iSave] != "]"))
				{
					expr = null;
					errorText = "Invalid name (missing close escape sequence = ']')";
					return false;
				}
				iSave++;
			}

			// Without a following "(" the token is a plain Name node, and tokenIndex ends just
			// past the name (or past "]").
			if ((iSave >= tokens.Length) || (tokens[iSave] != "(")) // not a function
			{
				expr = nodeFactoryMethod((int)ExpressionNodeType.Name, name, null, null);
				errorText = null;
				tokenIndex = iSave;
				return true;
			}

			// Function, parse parameter list
			iSave++;
			// Argument buffer that grows by doubling: it starts at 1, and the second argument
			// makes it 2, the third 4, the fifth 8. It is trimmed to count before the node is
			// built, so a call with no arguments gets an empty array.
			object[] list = new object[1];
			int count = 0;
			while (iSave < tokens.Length && string.Equals(tokens[iSave], ")") == false)
			{
				// Every argument after the first must be preceded by ",". A "," at the very end of
				// the tokens is reported as a missing parameter.
				if (count > 0)
				{
					if (tokens[iSave] != ",")
					{
						expr = null;
						errorText = string.Format("Missing parameter separator = ',' on call to function '{0}'", name);
						return false;
					}
					iSave++;
					if (iSave >= tokens.Length)
					{
						expr = null;
						errorText = string.Format("Missing parameter on call to function '{0}'", name);
						return false;
					}
				}

				int i = iSave;
				object p;
				// Parses one full argument from position i. On success i points just past it, and
				// iSave jumps there below.
				if (GrammarParser.TryParse(tokens, grammar, nodeFactoryMethod, grammarContext, out p, out errorText, ref i) == false)
				{
					expr = null;
					// Keeps the nested parser's own message when there is one; otherwise gives a
					// generic one that names the function.
					if (errorText == null)
					{
						errorText = string.Format("Could not parse parameter on call to function '{0}'", name);
					}
					return false;
				}

				if (list.Length <= count)
				{
					Array.Resize(ref list, 2 * count);
				}

				list[count] = p;
				count++;
				iSave = i;
			}

			// The tokens ran out before the closing ")".
			if ((iSave >= tokens.Length) || (tokens[iSave] != ")"))
			{
				expr = null;
				errorText = string.Format("Missing end of parameter list = ')' on call to function '{0}'", name);
				return false;
			}
			iSave++;

			// Verify function name, etc.

			IExpressionFunction fn = ExpressionFunctions.GetFunction(name);
			if (fn == null && externalFunctions != null)
			{
				fn = externalFunctions.GetFunction(name);
			}

			if (fn == null)
			{
				errorText = string.Format("Unexpected function = '{0}'", name);
				expr = null;
				return false;
			}

			// A negative minimum or maximum means no limit on that side. Trace: minimum 1, maximum
			// 3 and 5 arguments gives "Too many parameters to function 'F' = 5 (expected at most
			// 3)". When minimum equals maximum the "at least"/"at most" words are left out.
			int minimum = fn.MinimumParameterCount;
			int maximum = fn.MaximumParameterCount;
			if (minimum >= 0 && count < minimum)
			{
				errorText = string.Format("Too few parameters to function '{0}' = {1} (expected {2}{3})", name, count, minimum == maximum ? "" : "at least ", minimum);
				expr = null;
				return false;
			}
			if (maximum >= 0 && count > maximum)
			{
				errorText = string.Format("Too many parameters to function '{0}' = {1} (expected {2}{3})", name, count, minimum == maximum ? "" : "at most ", maximum);
				expr = null;
				return false;
			}

			// A null evaluator throws instead of returning false, unlike the other failures here,
			// because it does not come from the formula text.
			ExpressionFunctionEvaluator evaluator = fn.GetEvaluator();
			if (evaluator == null)
			{
				throw new InvalidOperationException("Function returned null evaluator");
			}

			// Create expression for the function

			Array.Resize(ref list, count);
			// The evaluator goes in as the create context, and Create stores it in the new node's
			// _function.
			expr = nodeFactoryMethod((int)ExpressionNodeType.Function, name, list, evaluator);
			tokenIndex = iSave;
			errorText = null;
			return true;
		}

		#endregion

		/// <summary>
		/// Literal nodes parse their raw token text again into _value. Name and Function nodes keep
		/// the text as _name. Other node types ignore the text and use only children.
		/// </summary>
		private Expression(ExpressionNodeType type, string @string, Expression[] children, ExpressionFunctionEvaluator function)
		{
			_nodeType = type;
			switch (_nodeType)
			{
				case ExpressionNodeType.Name:
					_name = @string;
					break;
				case ExpressionNodeType.Function:
					_name = @string;
					_function = function;
					break;
				case ExpressionNodeType.String:
					_value = ParseString(@string);
					break;
				case ExpressionNodeType.Number:
					_value = ParseNumber(@string);
					break;
				case ExpressionNodeType.DateTime:
					_value = ParseDateTime(@string);
					break;
			}
			_children = children;
		}

		/// <summary>
		/// Builds a literal node with no children and no name. SimplifyChildren uses it to stand in
		/// for a folded subtree.
		/// </summary>
		private Expression(ExpressionNodeType type, ExpressionValue value)
		{
			_nodeType = type;
			_value = value;
		}

		public ExpressionNodeType NodeType
		{
			get { return _nodeType; }
		}

		public string Name
		{
			get { return _name; }
		}

		public ExpressionValue Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Gives a read-only view over _children. On a leaf node _children is null, and the
		/// ReadOnlyCollection constructor throws ArgumentNullException.
		/// </summary>
		public IList<Expression> Children
		{
			get { return new ReadOnlyCollection<Expression>(_children); }
		}

		/// <summary>
		/// Computes the node's value recursively against nameTable. Name nodes call
		/// nameTable.GetValue, so a tree that contains names needs a non-null table here.
		/// </summary>
		public ExpressionValue Evaluate(IExpressionNameTable nameTable)
		{
			switch (_nodeType)
			{
				case ExpressionNodeType.Bracket:
					return _children[0].Evaluate(nameTable);

				case ExpressionNodeType.And:
				case ExpressionNodeType.Or:
				case ExpressionNodeType.Not:
					{
						// And, Or and Not hand all operands to ExpressionFunctions through a value
						// source, so those functions decide how the operands are evaluated.
						IExpressionValueSource arguments = new ExpressionValueSource_Expressions(_children, nameTable);
						switch (_nodeType)
						{
							case ExpressionNodeType.And:
								return ExpressionFunctions.And(arguments);
							case ExpressionNodeType.Or:
								return ExpressionFunctions.Or(arguments);
							case ExpressionNodeType.Not:
								return ExpressionFunctions.Not(arguments);
							default:
								throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
						}
					}

				case ExpressionNodeType.Equals:
				case ExpressionNodeType.NotEquals:
				case ExpressionNodeType.LessThan:
				case ExpressionNodeType.LessThanEquals:
				case ExpressionNodeType.GreaterThan:
				case ExpressionNodeType.GreaterThanEquals:
					{
						// Comparisons chain left to right, and each result replaces the left
						// operand. For children 1, 2, 3 under LessThan, 1 vs 2 gives True, then
						// True is compared with 3 using ExpressionValue.Compare.
						ExpressionValue expr = _children[0].Evaluate(nameTable);
						for (int i = 1; i < _children.Length; i++)
						{
							ExpressionValue value = _children[i].Evaluate(nameTable);
							int comparison = ExpressionValue.Compare(expr, value);
							bool result = false;
							switch (_nodeType)
							{
								case ExpressionNodeType.Equals:
									result = (comparison == 0);
									break;
								case ExpressionNodeType.NotEquals:
									result = (comparison != 0);
									break;
								case ExpressionNodeType.LessThan:
									result = (comparison < 0);
									break;
								case ExpressionNodeType.LessThanEquals:
									result = (comparison <= 0);
									break;
								case ExpressionNodeType.GreaterThan:
									result = (comparison > 0);
									break;
								case ExpressionNodeType.GreaterThanEquals:
									result = (comparison >= 0);
									break;
								default:
									throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
							}
							expr = (result == true) ? ExpressionValue.True : ExpressionValue.False;
						}

						return expr;
					}

				case ExpressionNodeType.Cat:
					{
						IExpressionValueSource arguments = new ExpressionValueSource_Expressions(_children, nameTable);
						return ExpressionFunctions.Concatenate(arguments);
					}

				case ExpressionNodeType.Add:
				case ExpressionNodeType.Sub:
				case ExpressionNodeType.Mul:
				case ExpressionNodeType.FDiv:
				case ExpressionNodeType.IDiv:
				case ExpressionNodeType.Mod:
				case ExpressionNodeType.Pow:
					{
						// Arithmetic runs in double. A None operand counts as 0. Any operand that
						// AsNullableDouble cannot convert makes the whole result Null at once,
						// without evaluating the remaining operands.
						double expr = 0;
						bool useDates = false;
						for (int i = 0; i < _children.Length; i++)
						{
							ExpressionValue value = _children[i].Evaluate(nameTable);
							double n;
							if (value.Type == ExpressionValueType.None)
							{
								n = 0;
							}
							else
							{
								double? dn = value.AsNullableDouble();
								if (dn == null)
								{
									return ExpressionValue.Null;
								}
								n = dn.Value;
							}

							if (i == 0)
							{
								expr = n;
								useDates = (value.Type == ExpressionValueType.DateTime);
							}
							else
							{
								switch (_nodeType)
								{
									case ExpressionNodeType.Add:
										expr += n;
										break;
									case ExpressionNodeType.Sub:
										expr -= n;
										break;
									case ExpressionNodeType.Mul:
										expr *= n;
										break;
									case ExpressionNodeType.IDiv:
										{
											// Integer division truncates both sides to long: 7.9 \
											// 2 gives 7 / 2 = 3. A divisor that truncates to 0
											// (such as 0.5) gives Null.
											long l = (long)n;
											if (l == 0)
											{
												return ExpressionValue.Null;
											}
											expr = ((long)expr) / l;
										}
										break;
									case ExpressionNodeType.FDiv:
										// Division or Mod by exactly zero gives Null instead of
										// infinity or NaN.
										if (n == 0)
										{
											return ExpressionValue.Null;
										}
										expr /= n;
										break;
									case ExpressionNodeType.Mod:
										if (n == 0)
										{
											return ExpressionValue.Null;
										}
										expr %= n;
										break;
									case ExpressionNodeType.Pow:
										expr = Math.Pow(expr, n);
										break;
									default:
										throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
								}

								// useDates tracks whether the Add/Sub result is still a date. Each
								// further DateTime operand flips it. Example: 1 + date gives false
								// then true, so the result is a date; date - date gives true then
								// false, so the result is a number. Any other operator clears it.
								switch (_nodeType)
								{
									case ExpressionNodeType.Add:
									case ExpressionNodeType.Sub:
										if (value.Type == ExpressionValueType.DateTime)
										{
											useDates = (!useDates);
										}
										break;
									default:
										useDates = false;
										break;
								}
							}
						}

						if (useDates)
						{
							// DateTime
							DateTime? dt = ExpressionValue.Create(expr).AsNullableDate();
							if (dt.HasValue)
							{
								return ExpressionValue.Create(dt.Value);
							}
							else
							{
								return ExpressionValue.Null;
							}
						}

						// Number
						return ExpressionValue.Create(expr);
					}

				case ExpressionNodeType.Pos:
					{
						ExpressionValue expr = _children[0].Evaluate(nameTable);
						// Unary plus changes nothing except that an empty value becomes Zero.
						// Non-numeric values pass through unchanged, unlike Neg.
						if (expr.Type == ExpressionValueType.None)
						{
							return ExpressionValue.Zero;
						}
						return expr;
					}

				case ExpressionNodeType.Neg:
					{
						ExpressionValue expr = _children[0].Evaluate(nameTable);
						double n;
						// Unary minus treats None as 0 and gives Null for values that cannot
						// convert to double.
						if (expr.Type == ExpressionValueType.None)
						{
							n = 0;
						}
						else
						{
							double? dn = expr.AsNullableDouble();
							if (dn == null)
							{
								return ExpressionValue.Null;
							}
							n = dn.Value;
						}

						return ExpressionValue.Create(-n);
					}

				case ExpressionNodeType.Number:
				case ExpressionNodeType.String:
				case ExpressionNodeType.DateTime:
					return _value;

				case ExpressionNodeType.Null:
					return ExpressionValue.Null;

				case ExpressionNodeType.Name:
					{
						ExpressionValue result = nameTable.GetValue(_name);
						// A name table must always return a value object, even for unknown names.
						// A null return throws.
						if (result == null)
						{
							throw new InvalidOperationException("Name table returned null value");
						}
						return result;
					}

				case ExpressionNodeType.Function:
					{
						IExpressionValueSource arguments = new ExpressionValueSource_Expressions(_children, nameTable);
						return _function(arguments);
					}

				default:
					throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
			}
		}

		/// <summary>
		/// Returns a tree in which every subtree whose inputs are all known has been replaced by a
		/// literal node. The same instance comes back when nothing changed.
		/// </summary>
		public Expression Simplify(IExpressionNameTable nameTable)
		{
			ExpressionValue unused;
			return Simplify(nameTable, out unused);
		}

		/// <summary>
		/// value reports the node's value when it can be known statically, and null when it cannot.
		/// A parent folds only when all of its children report non-null.
		/// </summary>
		private Expression Simplify(IExpressionNameTable nameTable, out ExpressionValue value)
		{
			switch (_nodeType)
			{
				case ExpressionNodeType.Bracket:
					// Bracket nodes are dropped: the simplified child takes their place.
					return _children[0].Simplify(nameTable, out value);

				case ExpressionNodeType.And:
				case ExpressionNodeType.Or:
					{
						// And/Or first splice same-type child nodes into one list, so And(And(x,
						// y), z) is simplified as And(x, y, z).
						return SimplifyChildren(FlattenChildren(this), nameTable, out value);
					}

				case ExpressionNodeType.Not:
					{
						return SimplifyChildren(this, nameTable, out value);
					}

				case ExpressionNodeType.Equals:
				case ExpressionNodeType.NotEquals:
				case ExpressionNodeType.LessThan:
				case ExpressionNodeType.LessThanEquals:
				case ExpressionNodeType.GreaterThan:
				case ExpressionNodeType.GreaterThanEquals:
					{
						return SimplifyChildren(this, nameTable, out value);
					}

				case ExpressionNodeType.Cat:
				case ExpressionNodeType.Add:
				case ExpressionNodeType.Sub:
				case ExpressionNodeType.Mul:
				case ExpressionNodeType.FDiv:
				case ExpressionNodeType.IDiv:
				case ExpressionNodeType.Mod:
				case ExpressionNodeType.Pow:
					{
						return SimplifyChildren(this, nameTable, out value);
					}

				case ExpressionNodeType.Pos:
				case ExpressionNodeType.Neg:
					{
						return SimplifyChildren(this, nameTable, out value);
					}

				case ExpressionNodeType.Number:
				case ExpressionNodeType.String:
				case ExpressionNodeType.DateTime:
					// Literals are already static and stay as they are.
					value = _value;
					return this;

				case ExpressionNodeType.Null:
					value = ExpressionValue.Null;
					return this;

				case ExpressionNodeType.Name:
					{
						ExpressionValue result;
						// Without a name table, a name's value is taken as ExpressionValue.Null
						// instead of being looked up.
						if (nameTable == null)
						{
							result = ExpressionValue.Null;
						}
						else
						{
							result = nameTable.GetValue(_name);
							if (result == null)
							{
								throw new InvalidOperationException("Name table returned null value");
							}
						}

						// A name whose value is None is reported as unknown, which keeps every
						// enclosing node from folding. The Name node itself is never replaced;
						// only its parent folds. With [a] = 2, "[a] + 1" becomes the literal 3.
						if (result.Type == ExpressionValueType.None)
						{
							// After looking up the name's value, the value is null
							value = null;
						}
						else
						{
							// After looking up the name's value, it is static
							value = result;
						}

						return this;
					}

				case ExpressionNodeType.Function:
					{
						return SimplifyChildren(this, nameTable, out value);
					}

				default:
					throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
			}
		}

		/// <summary>
		/// Splices children of the same node type into the parent's child list. Trace for
		/// And(And(x, y), z): oldLength 2, resize to 3, z moves to index 2, x and y are copied to 0
		/// and 1, and i moves to 1. A new node is built only when the array instance changed.
		/// </summary>
		private static Expression FlattenChildren(Expression expression)
		{
			ExpressionNodeType type = expression._nodeType;
			Expression[] children = expression._children;
			int i = 0;
			while (i < children.Length)
			{
				Expression child = children[i];
				if (child._nodeType == type)
				{
					// Found same type, splice its children into parent node

					int oldLength = children.Length;
					Array.Resize(ref children, oldLength - 1 + child._children.Length);
					Array.Copy(children, i + 1, children, i + child._children.Length, oldLength - i - 1);
					Array.Copy(child._children, 0, children, i, child._children.Length);

					i += child._children.Length - 1;
				}
				else
				{
					i++;
				}
			}

			if (children == expression._children)
			{
				return expression;
			}
			// Rebuilt with a null name and function, which is enough for the And/Or nodes this is
			// called on.
			return new Expression(expression._nodeType, null, children, null);
		}

		/// <summary>
		/// Simplifies each child, rebuilds this node when any child changed, and if every child is
		/// known evaluates the node and replaces it with a literal. A node with no children, such
		/// as a function call without arguments, has no unknown child, so it is always evaluated at
		/// this point.
		/// </summary>
		private static Expression SimplifyChildren(Expression expr, IExpressionNameTable nameTable, out ExpressionValue value)
		{
			bool hasChange = false;
			bool hasNull = false;

			Expression[] children = new Expression[expr._children.Length];
			for (int i = 0; i < expr._children.Length; i++)
			{
				ExpressionValue v;
				children[i] = expr._children[i].Simplify(nameTable, out v);
				if (children[i] != expr._children[i])
				{
					hasChange = true;
				}
				if (v == null) // unevaluatable
				{
					hasNull = true;
				}
			}

			if (hasChange)
			{
				// Keeps the node type, name and evaluator, so a rebuilt Function node still calls
				// the same function.
				expr = new Expression(expr._nodeType, expr._name, children, expr._function);
			}

			if (hasNull)
			{
				value = null;
			}
			else
			{
				// Everything is static in this expression and all children
				// so evaluate and replace this node and its children

				value = expr.Evaluate(nameTable);

				// Simplify the expression
				ExpressionNodeType nodeType;
				// The literal's node type follows the value type. Any type other than Double,
				// String or DateTime becomes a Null node, which then evaluates to
				// ExpressionValue.Null, while value still holds the computed value.
				switch (value.Type)
				{
					case ExpressionValueType.Double:
						nodeType = ExpressionNodeType.Number;
						break;
					case ExpressionValueType.String:
						nodeType = ExpressionNodeType.String;
						break;
					case ExpressionValueType.DateTime:
						nodeType = ExpressionNodeType.DateTime;
						break;
					default:
						nodeType = ExpressionNodeType.Null;
						break;
				}

				expr = new Expression(nodeType, value);
			}

			return expr;
		}

		/// <summary>
		/// Lists each distinct name the tree reads. Duplicates are merged without regard to letter
		/// case, the first spelling met is kept, and the order of the result follows the HashSet.
		/// </summary>
		public string[] GetReferencedNames()
		{
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			AddReferencedNamesToSet(names);

			string[] result = new string[names.Count];
			names.CopyTo(result, 0);
			return result;
		}

		/// <summary>
		/// Walks operator, bracket and function children and adds each Name node's text. Node types
		/// not listed throw.
		/// </summary>
		private void AddReferencedNamesToSet(ISet<string> names)
		{
			switch (_nodeType)
			{
				case ExpressionNodeType.Bracket:

				case ExpressionNodeType.And:
				case ExpressionNodeType.Or:
				case ExpressionNodeType.Not:

				case ExpressionNodeType.Equals:
				case ExpressionNodeType.NotEquals:
				case ExpressionNodeType.LessThan:
				case ExpressionNodeType.LessThanEquals:
				case ExpressionNodeType.GreaterThan:
				case ExpressionNodeType.GreaterThanEquals:

				case ExpressionNodeType.Cat:
				case ExpressionNodeType.Add:
				case ExpressionNodeType.Sub:
				case ExpressionNodeType.Mul:
				case ExpressionNodeType.FDiv:
				case ExpressionNodeType.IDiv:
				case ExpressionNodeType.Mod:
				case ExpressionNodeType.Pow:

				case ExpressionNodeType.Pos:
				case ExpressionNodeType.Neg:

				case ExpressionNodeType.Function:
					for (int i = 0; i < _children.Length; i++)
					{
						_children[i].AddReferencedNamesToSet(names);
					}
					break;

				case ExpressionNodeType.Name:
					names.Add(_name);
					break;

				default:
					throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());

				case ExpressionNodeType.Number:
				case ExpressionNodeType.String:
				case ExpressionNodeType.DateTime:
				case ExpressionNodeType.Null:
					break;
			}
		}

		/// <summary>
		/// True when any Function node named INDIRECT (in any letter case) appears anywhere in the
		/// tree, including inside arguments. Names and literals never count.
		/// </summary>
		public bool GetIsIndirect()
		{
			switch (_nodeType)
			{
				case ExpressionNodeType.Bracket:

				case ExpressionNodeType.And:
				case ExpressionNodeType.Or:
				case ExpressionNodeType.Not:

				case ExpressionNodeType.Equals:
				case ExpressionNodeType.NotEquals:
				case ExpressionNodeType.LessThan:
				case ExpressionNodeType.LessThanEquals:
				case ExpressionNodeType.GreaterThan:
				case ExpressionNodeType.GreaterThanEquals:

				case ExpressionNodeType.Cat:
				case ExpressionNodeType.Add:
				case ExpressionNodeType.Sub:
				case ExpressionNodeType.Mul:
				case ExpressionNodeType.FDiv:
				case ExpressionNodeType.IDiv:
				case ExpressionNodeType.Mod:
				case ExpressionNodeType.Pow:

				case ExpressionNodeType.Pos:
				case ExpressionNodeType.Neg:
					for (int i = 0; i < _children.Length; i++)
					{
						if (_children[i].GetIsIndirect())
						{
							return true;
						}
					}
					return false;

				case ExpressionNodeType.Function:
					if (string.Equals(_name.ToUpperInvariant(), "INDIRECT"))
					{
						return true;
					}
					for (int i = 0; i < _children.Length; i++)
					{
						if (_children[i].GetIsIndirect())
						{
							return true;
						}
					}
					return false;

				case ExpressionNodeType.Number:
				case ExpressionNodeType.String:
				case ExpressionNodeType.DateTime:
					return false;

				case ExpressionNodeType.Null:
					return false;

				case ExpressionNodeType.Name:
					return false;

				default:
					throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
			}
		}

		/// <summary>
		/// Renders the tree as SQL condition text. sqlFormatOptions is required, and nameFormatter
		/// may be null, in which case names are written as they stand. isComplete false means some
		/// part could not be rendered. The text may then be null, or, under AND, a looser condition
		/// with the untranslatable terms left out.
		/// </summary>
		public string ToSqlCondition(ExpressionNameSqlFormatter nameFormatter, ExpressionSqlFormatOptions sqlFormatOptions, object callerState, out bool isComplete)
		{
			// Verify parameters
			if (sqlFormatOptions == null)
				throw new ArgumentNullException("sqlFormatOptions");

			return ToSqlConditionInternal(nameFormatter, sqlFormatOptions, callerState, out isComplete);
		}

		/// <summary>
		/// Each node type renders its own text and reports completeness. Most failures return null
		/// with isComplete false. Binary and unary nodes go to the helpers below.
		/// </summary>
		private string ToSqlConditionInternal(ExpressionNameSqlFormatter nameFormatter, ExpressionSqlFormatOptions sqlFormatOptions, object callerState, out bool isComplete)
		{
			bool bracketComplete;
			StringBuilder sb = new StringBuilder();
			switch (_nodeType)
			{
				case ExpressionNodeType.Bracket:
					{
						// Always surround with parenthesis to avoid conflicting with operators containing these chars.  eg: name_1 <> ">"
						string text = _children[0].ToSqlConditionInternal(nameFormatter, sqlFormatOptions, callerState, out bracketComplete);
						// Any gap inside a bracket discards the whole bracket, and the caller sees
						// null.
						if ((text == null) || (bracketComplete == false))
						{
							isComplete = false;
							return null;
						}
						sb.Append('(').Append(text).Append(')');
						isComplete = true;
					}
					break;

				case ExpressionNodeType.Equals:
				case ExpressionNodeType.NotEquals:
				case ExpressionNodeType.LessThan:
				case ExpressionNodeType.LessThanEquals:
				case ExpressionNodeType.GreaterThan:
				case ExpressionNodeType.GreaterThanEquals:
					string separator;
					switch (_nodeType)
					{
						case ExpressionNodeType.Equals:
							separator = " = ";
							break;
						case ExpressionNodeType.NotEquals:
							separator = " <> ";
							break;
						case ExpressionNodeType.LessThan:
							separator = " < ";
							break;
						case ExpressionNodeType.LessThanEquals:
							separator = " <= ";
							break;
						case ExpressionNodeType.GreaterThan:
							separator = " > ";
							break;
						case ExpressionNodeType.GreaterThanEquals:
							separator = " >= ";
							break;
						default:
							throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
					}

					// currentSeparator is empty for the first operand, so the operator goes only
					// between operands: children a, b, c under Equals give "a = b = c".
					string currentSeparator = "";
					for (int i = 0; i < _children.Length; i++)
					{
						// Format the operator arguments
						bool subChildComplete;
						string text = _children[i].ToSqlConditionInternal(nameFormatter, sqlFormatOptions, callerState, out subChildComplete);
						if ((text == null) || (subChildComplete == false))
						{
							isComplete = false;
							return null;
						}

						// Determine if this formatted operator argument needs to be wrapped in parenthesis
						bool isBracketed = ((_children[i]._children != null) && (_children[i]._children.Length > 0));

						// Append a separator in-between formatted operator arguments
						sb.Append(currentSeparator);

						if (isBracketed)
						{
							sb.Append('(');
						}

						// Append the formatted operator argument
						sb.Append(text);

						if (isBracketed)
						{
							sb.Append(')');
						}

						// Remember the separator for non-first arguments
						currentSeparator = separator;
					}

					isComplete = true;
					break;

				case ExpressionNodeType.And:
				case ExpressionNodeType.Or:
				case ExpressionNodeType.Cat:
				case ExpressionNodeType.Add:
				case ExpressionNodeType.Sub:
				case ExpressionNodeType.Mul:
				case ExpressionNodeType.FDiv:
				case ExpressionNodeType.IDiv:
				case ExpressionNodeType.Mod:
				case ExpressionNodeType.Pow:
					return ToSqlCondition_BinaryOp(_nodeType, _children, nameFormatter, sqlFormatOptions, callerState, out isComplete);

				case ExpressionNodeType.Not:
				case ExpressionNodeType.Pos:
				case ExpressionNodeType.Neg:
					return ToSqlCondition_UnaryOp(_nodeType, _children, nameFormatter, sqlFormatOptions, callerState, out isComplete);

				case ExpressionNodeType.Number:
					{
						// Verify the number type
						if (_value.Type != ExpressionValueType.Double)
						{
							isComplete = false;
							return null;
						}

						// Numbers are written in invariant culture so the decimal point does not
						// depend on the machine's locale.
						sb.Append(FormatSqlValue(_value.AsNullableDouble().Value));
						isComplete = true;
					}
					break;

				case ExpressionNodeType.String:
					{
						// Verify the string type
						if (_value.Type != ExpressionValueType.String)
						{
							isComplete = false;
							return null;
						}

						sb.Append(FormatSqlValue(_value.AsString(), sqlFormatOptions.StringLiteralPrefix));
						isComplete = true;
					}
					break;

				case ExpressionNodeType.DateTime:
					{
						// Verify the DateTime type
						if (_value.Type != ExpressionValueType.DateTime)
						{
							isComplete = false;
							return null;
						}

						sb.Append(FormatSqlValue(_value.AsNullableDate().Value, sqlFormatOptions.DateLiteralDelimiter));
						isComplete = true;
					}
					break;

				case ExpressionNodeType.Null:
					{
						// Invalid in Sql
						isComplete = false;
						return null;
					}

				case ExpressionNodeType.Name:
					{
						string expr;
						if (nameFormatter == null)
						{
							expr = _name;
						}
						else
						{
							// The formatter receives the raw name, the options and the caller's
							// state object. A null result means the name has no SQL form, and the
							// term is reported as incomplete.
							expr = nameFormatter(_name, sqlFormatOptions, callerState);
						}

						// If no formatted text, return null to signal an unformatted name
						if (expr == null)
						{
							isComplete = false;
							return null;
						}

						sb.Append(expr);
						isComplete = true;
					}
					break;

				case ExpressionNodeType.Function:
					{
						// Only the AND, OR and NOT functions (in any letter case) have a SQL form,
						// and they reuse the operator renderers. Every other function call makes
						// the term incomplete.
						if (string.Equals(_name, "AND", StringComparison.OrdinalIgnoreCase))
						{
							return ToSqlCondition_BinaryOp(ExpressionNodeType.And, _children, nameFormatter, sqlFormatOptions, callerState, out isComplete);
						}
						else if (string.Equals(_name, "OR", StringComparison.OrdinalIgnoreCase))
						{
							return ToSqlCondition_BinaryOp(ExpressionNodeType.Or, _children, nameFormatter, sqlFormatOptions, callerState, out isComplete);
						}
						else if (string.Equals(_name, "NOT", StringComparison.OrdinalIgnoreCase))
						{
							return ToSqlCondition_UnaryOp(ExpressionNodeType.Not, _children, nameFormatter, sqlFormatOptions, callerState, out isComplete);
						}

						isComplete = false;
						return null;
					}

				default:
					throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
			}

			return sb.ToString();
		}

		/// <summary>
		/// Writes the prefix operator before the single operand and puts parentheses around the
		/// operand when it has children, so Not over "[a] = 1" becomes "NOT (a = 1)". An incomplete
		/// operand fails the whole term.
		/// </summary>
		private static string ToSqlCondition_UnaryOp(ExpressionNodeType nodeType, Expression[] children, ExpressionNameSqlFormatter nameFormatter, ExpressionSqlFormatOptions sqlFormatOptions, object callerState, out bool isComplete)
		{
			// Determine the operator
			string op;
			switch (nodeType)
			{
				case ExpressionNodeType.Not:
					op = "NOT ";
					break;
				case ExpressionNodeType.Pos:
					op = "+";
					break;
				case ExpressionNodeType.Neg:
					op = "-";
					break;
				default:
					throw new InvalidOperationException("Unexpected type = " + nodeType.ToString());
			}

			// Format the operator argument
			bool subChildComplete;
			string text = children[0].ToSqlConditionInternal(nameFormatter, sqlFormatOptions, callerState, out subChildComplete);
			if ((text == null) || (subChildComplete == false))
			{
				isComplete = false;
				return null;
			}

			// Determine if this formatted operator argument needs to be wrapped in parenthesis
			bool isBracketed = ((children[0]._children != null) && (children[0]._children.Length > 0));

			// Prepend the formatted operator argument with the operator
			StringBuilder sb = new StringBuilder();
			sb.Append(op);
			if (isBracketed)
			{
				sb.Append('(');
			}
			sb.Append(text);
			if (isBracketed)
			{
				sb.Append(')');
			}

			isComplete = true;
			return sb.ToString();
		}

		/// <summary>
		/// Joins the operands with the SQL form of the operator. For OR it first collects "name =
		/// literal" terms that share a name into "name IN (...)" groups. Under AND, operands that
		/// fail are left out and isComplete is set to false. Under every other operator a failed
		/// operand makes the whole result null.
		/// </summary>
		private static string ToSqlCondition_BinaryOp(ExpressionNodeType nodeType, Expression[] children, ExpressionNameSqlFormatter nameFormatter, ExpressionSqlFormatOptions sqlFormatOptions, object callerState, out bool isComplete)
		{
			StringBuilder sb = new StringBuilder();

			// Group multiple consecutive LIST.Equals statements (separated by OR)
			// into the optimized "column IN (constant1, constant2, ...)" expressions
			string orSeparator = "";
			// Trace: Or([a] = 1, [b] = 2, 3 = [a]) gives the group a with terms 0 and 2. That
			// renders "a IN (1,3)"; [b] = 2 forms a group of one, so it stays a normal term, and
			// the result is "a IN (1,3) OR (b = 2)".
			if (nodeType == ExpressionNodeType.Or)
			{
				// Work on a copy so the expression's own children stay untouched
				children = (Expression[])children.Clone();

				// Identify column names used in Equals statements
				// The Equals statement must be "column = constant" or "constant = column"
				int[][] equalsExprIndexes = new int[children.Length][];
				int[] equalsColumnArguments = new int[children.Length];
				int[][] equalsValueArguments = new int[children.Length][];
				int[] equalsValueArgumentCounts = new int[children.Length];
				int equalsColumnCount = 0;
				for (int argIndex = 0; argIndex < children.Length; argIndex++)
				{
					// Only Equals nodes with exactly two operands, one Name and one
					// String/Number/DateTime literal, in either order, can join a group.
					if ((children[argIndex]._nodeType == ExpressionNodeType.Equals) &&
						(children[argIndex]._children != null) &&
						(children[argIndex]._children.Length == 2))
					{
						int columnArgumentIndex = -1;
						int valueArgumentIndex = -1;
						bool isValid = true;
						for (int i = 0; i < children[argIndex]._children.Length; i++)
						{
							switch (children[argIndex]._children[i]._nodeType)
							{
								case ExpressionNodeType.String:
								case ExpressionNodeType.Number:
								case ExpressionNodeType.DateTime:
									{
										if (valueArgumentIndex < 0)
										{
											valueArgumentIndex = i;
										}
										else
										{
											isValid = false;
										}
									}
									break;

								case ExpressionNodeType.Name:
									{
										if (columnArgumentIndex < 0)
										{
											columnArgumentIndex = i;
										}
										else
										{
											isValid = false;
										}
									}
									break;

								default:
									isValid = false;
									break;
							}
						}

						if ((columnArgumentIndex >= 0) &&
							(valueArgumentIndex >= 0) &&
							(isValid == true))
						{
							string columnName = children[argIndex]._children[columnArgumentIndex]._name;
							if (string.IsNullOrEmpty(columnName) == false)
							{
								// Find existing parts of this optimization grouping
								// that have the same column name in a previous Equals statement
								int optimizationIndex;
								for (optimizationIndex = 0; optimizationIndex < equalsColumnCount; optimizationIndex++)
								{
									// Groups are matched by name without regard to letter case,
									// against the name in the group's first term.
									if (string.Equals(children[equalsExprIndexes[optimizationIndex][0]]._children[equalsColumnArguments[optimizationIndex]]._name, columnName, StringComparison.OrdinalIgnoreCase) == true)
									{
										// Found prior optimization
										break;
									}
								}

								if (optimizationIndex == equalsColumnCount)
								{
									// Did not find a prior optimization, so create one now
									equalsExprIndexes[equalsColumnCount] = new int[children.Length];
									equalsColumnArguments[equalsColumnCount] = columnArgumentIndex;
									equalsValueArguments[equalsColumnCount] = new int[children.Length];
									equalsValueArgumentCounts[equalsColumnCount] = 0;
									equalsColumnCount++;
								}

								equalsExprIndexes[optimizationIndex][equalsValueArgumentCounts[optimizationIndex]] = argIndex;
								equalsValueArguments[optimizationIndex][equalsValueArgumentCounts[optimizationIndex]] = valueArgumentIndex;
								equalsValueArgumentCounts[optimizationIndex]++;
							}
						}
					}
				}

				bool[] excludedChildren = new bool[children.Length];
				for (int optimizationIndex = 0; optimizationIndex < equalsColumnCount; optimizationIndex++)
				{
					// Check whether a grouping of Equals statements was found
					if (equalsValueArgumentCounts[optimizationIndex] > 1)
					{
						// Format the column name
						bool columnComplete;
						// The column text comes from the Name node of the group's first term.
						string columnName = children[equalsExprIndexes[optimizationIndex][0]]._children[equalsColumnArguments[optimizationIndex]].ToSqlConditionInternal(nameFormatter, sqlFormatOptions, callerState, out columnComplete);
						if ((columnName == null) || (columnComplete == false))
						{
							isComplete = false;
							return null;
						}

						// Format the optimized column IN (constant, constant, ...) expression
						sb.
							Append(orSeparator).
							Append(columnName).
							Append(" IN (");

						string constantSeparator = "";
						for (int i = 0; i < equalsValueArgumentCounts[optimizationIndex]; i++)
						{
							int exprIndex = equalsExprIndexes[optimizationIndex][i];

							// Marks the term as used so the compaction below removes it from the
							// normal operand list.
							excludedChildren[exprIndex] = true;

							// Format the constant
							bool valueComplete;
							string text = children[exprIndex]._children[equalsValueArguments[optimizationIndex][i]].ToSqlConditionInternal(nameFormatter, sqlFormatOptions, callerState, out valueComplete);
							if ((text == null) || (valueComplete == false))
							{
								isComplete = false;
								return null;
							}

							sb.
								Append(constantSeparator).
								Append(text);

							// Constants in an IN list are joined by "," with no space.
							constantSeparator = ",";
						}

						sb.Append(")");

						// Set the separator
						orSeparator = " OR ";
					}
				}

				// Packs the unused operands to the front of the cloned array, keeping their order.
				int expressionCount = 0;
				for (int i = 0; i < children.Length; i++)
				{
					if (excludedChildren[i] == false)
					{
						if (expressionCount != i)
						{
							children[expressionCount] = children[i];
						}
						expressionCount++;
					}
				}

				// All terms went into IN groups, so the text is complete and nothing remains to
				// append.
				if (expressionCount == 0)
				{
					// If all expressions were used up in the Equals opimization, we're done now
					isComplete = true;
					return sb.ToString();
				}

				Array.Resize(ref children, expressionCount);
			}

			// Determine the separator to use when multiple expressions are separated by operator
			string separator, startOfStatement, endOfStatement;
			switch (nodeType)
			{
				case ExpressionNodeType.And:
					separator = " AND ";
					startOfStatement = null;
					endOfStatement = null;
					break;
				case ExpressionNodeType.Or:
					separator = " OR ";
					startOfStatement = null;
					endOfStatement = null;
					break;
				case ExpressionNodeType.Cat:
					separator = sqlFormatOptions.ConcatOperator;
					startOfStatement = sqlFormatOptions.ConcatFunction;
					endOfStatement = null;
					break;
				case ExpressionNodeType.Add:
					separator = " + ";
					startOfStatement = null;
					endOfStatement = null;
					break;
				case ExpressionNodeType.Sub:
					separator = " - ";
					startOfStatement = null;
					endOfStatement = null;
					break;
				case ExpressionNodeType.Mul:
					separator = " * ";
					startOfStatement = null;
					endOfStatement = null;
					break;
				case ExpressionNodeType.IDiv:
					separator = sqlFormatOptions.DivOperator;
					startOfStatement = sqlFormatOptions.DivFunction;
					endOfStatement = null;
					break;
				case ExpressionNodeType.FDiv:
					separator = " / ";
					startOfStatement = null;
					endOfStatement = null;
					break;
				case ExpressionNodeType.Mod:
					separator = sqlFormatOptions.ModOperator;
					startOfStatement = sqlFormatOptions.ModFunction;
					endOfStatement = null;
					break;
				case ExpressionNodeType.Pow:
					separator = sqlFormatOptions.PowOperator;
					startOfStatement = sqlFormatOptions.PowFunction;
					endOfStatement = null;
					break;
				default:
					throw new InvalidOperationException("Unexpected type = " + nodeType.ToString());
			}

			// An operator from the options wins over a function form and is padded to one space on
			// each side: "||" becomes " || ". With no operator but a function name the result is
			// written as a call, for example "F(a, b)". With neither, this operator has no SQL
			// form.
			if (string.IsNullOrEmpty(separator) == false)
			{
				startOfStatement = string.Empty;
				endOfStatement = string.Empty;

				if (separator[0] != ' ')
				{
					separator = " " + separator;
				}
				if (separator[separator.Length - 1] != ' ')
				{
					separator = separator + " ";
				}
			}
			else if (string.IsNullOrEmpty(startOfStatement) == false)
			{
				startOfStatement = startOfStatement + "(";
				endOfStatement = ")";
				separator = ", ";
			}
			else
			{
				// Invalid in Sql
				isComplete = false;
				return null;
			}

			isComplete = true;

			// Append the prefix operator
			sb.Append(startOfStatement);

			int successCount = 0;
			for (int i = 0; i < children.Length; i++)
			{
				// Format the operator argument
				bool subChildComplete;
				string text = children[i].ToSqlConditionInternal(nameFormatter, sqlFormatOptions, callerState, out subChildComplete);
				if ((text == null) || (subChildComplete == false))
				{
					// Partial to complete?
					isComplete = false;

					// Dropping a term under AND gives a condition that matches at least as many
					// rows, so the text is still returned, flagged as incomplete.
					if (nodeType == ExpressionNodeType.And)
					{
						// Expressions joined with AND are OK to accept incomplete SQL
					}
					else
					{
						// Expressions joined with OR must accept complete SQL
						return null;
					}
				}

				if (text != null)
				{
					// Determine if this formatted operator argument needs to be wrapped in parenthesis
					bool isBracketed = ((children[i]._children != null) && (children[i]._children.Length > 0));

					// Append a separator in-between formatted operator arguments
					sb.Append(orSeparator);

					if (isBracketed)
					{
						sb.Append('(');
					}

					// Append the formatted operator argument
					sb.Append(text);

					if (isBracketed)
					{
						sb.Append(')');
					}

					// Remember the separator for non-first arguments
					orSeparator = separator;

					successCount++;
				}
			}

			// Every operand failed, so there is no text to return.
			if (successCount == 0)
			{
				// No operator terms could be generated
				isComplete = false;
				return null;
			}

			// Append the operator suffix
			sb.Append(endOfStatement);

			return sb.ToString();
		}

		/// <summary>
		/// Narrows the name's ranges to single values and succeeds only when every range has both
		/// ends set and equal. Example: [a] = 1 gives one range from 1 to 1 and so the value 1,
		/// while [a] &gt; 1 has an open end and gives null. isValid is passed on from the range
		/// query.
		/// </summary>
		public ExpressionValue[] GetNameStaticConditionValues(string name, out bool isValid)
		{
			ExpressionValueRange[] ranges = GetNameStaticConditionValueRanges(name, out isValid);
			if (ranges == null)
			{
				return null;
			}

			ExpressionValue[] values = new ExpressionValue[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
			{
				// Only return ranges with the same max/min value
				ExpressionValueRange range = ranges[i];
				if ((range.Minimum.Type == ExpressionValueType.None) ||
					(range.Maximum.Type == ExpressionValueType.None) ||
					(range.Minimum.CompareTo(range.Maximum) != 0))
				{
					// Not a static range of values
					return null;
				}

				values[i] = range.Minimum;
			}
			return values;
		}

		/// <summary>
		/// Works out the value ranges that the condition holds name to. isValid false means the
		/// name is used in a form that cannot become ranges. A null result with isValid true means
		/// no limit was found. An empty name always gives invalid.
		/// </summary>
		public ExpressionValueRange[] GetNameStaticConditionValueRanges(string name, out bool isValid)
		{
			// Verify name
			if (string.IsNullOrEmpty(name))
			{
				isValid = false;
				return null;
			}

			switch (_nodeType)
			{
				case ExpressionNodeType.Bracket:
					return _children[0].GetNameStaticConditionValueRanges(name, out isValid);

				case ExpressionNodeType.Equals:
				case ExpressionNodeType.NotEquals:
				case ExpressionNodeType.LessThan:
				case ExpressionNodeType.LessThanEquals:
				case ExpressionNodeType.GreaterThan:
				case ExpressionNodeType.GreaterThanEquals:
					{
						// Only a comparison with exactly one Name operand and one literal operand
						// is used, and the name must match without regard to letter case.
						int nameArgumentIndex = -1;
						int valueArgumentIndex = -1;
						bool isSupported = true;
						for (int i = 0; i < _children.Length; i++)
						{
							switch (_children[i]._nodeType)
							{
								case ExpressionNodeType.String:
								case ExpressionNodeType.Number:
								case ExpressionNodeType.DateTime:
									{
										if (valueArgumentIndex < 0)
										{
											valueArgumentIndex = i;
										}
										else
										{
											isSupported = false;
										}
									}
									break;

								case ExpressionNodeType.Name:
									{
										if (nameArgumentIndex < 0)
										{
											nameArgumentIndex = i;
										}
										else
										{
											isSupported = false;
										}
									}
									break;

								default:
									isSupported = false;
									break;
							}
						}

						if ((nameArgumentIndex >= 0) &&
							(valueArgumentIndex >= 0) &&
							(isSupported == true) &&
							(string.Equals(_children[nameArgumentIndex]._name, name, StringComparison.OrdinalIgnoreCase)))
						{
							ExpressionValue value = _children[valueArgumentIndex]._value;
							isValid = true;

							switch (_nodeType)
							{
								case ExpressionNodeType.Equals:
									// In the ranges below, ExpressionValue.Null stands for an open
									// end, and the booleans say whether each end is included.
									// Equals gives the single point [value, value].
									return new ExpressionValueRange[] {
										new ExpressionValueRange(
											value,
											true,
											value,
											true
										)
									};

								case ExpressionNodeType.NotEquals:
									// NotEquals gives two ranges, everything below value and
									// everything above it, with value itself left out of both.
									return new ExpressionValueRange[] {
										new ExpressionValueRange(
											ExpressionValue.Null,
											true,
											value,
											false
										),
										new ExpressionValueRange(
											value,
											false,
											ExpressionValue.Null,
											true
										)
									};


								case ExpressionNodeType.LessThan:
									return new ExpressionValueRange[] {
										new ExpressionValueRange(
											ExpressionValue.Null,
											true,
											value,
											false
										)
									};

								case ExpressionNodeType.LessThanEquals:
									return new ExpressionValueRange[] {
										new ExpressionValueRange(
											ExpressionValue.Null,
											true,
											value,
											true
										)
									};

								case ExpressionNodeType.GreaterThan:
									return new ExpressionValueRange[] {
										new ExpressionValueRange(
											value,
											false,
											ExpressionValue.Null,
											true
										)
									};

								case ExpressionNodeType.GreaterThanEquals:
									return new ExpressionValueRange[] {
										new ExpressionValueRange(
											value,
											true,
											ExpressionValue.Null,
											true
										)
									};

								default:
									throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
							}
						}
						else
						{
							// Either a different name or unsupported syntax
							isValid = true;
							return null;
						}
					}

				case ExpressionNodeType.And:
					{
						return GetNameStaticConditionValueRanges_And(_children, name, out isValid);
					}

				case ExpressionNodeType.Or:
					{
						return GetNameStaticConditionValueRanges_Or(_children, name, out isValid);
					}

				case ExpressionNodeType.Function:
					{
						// Calls to functions named And or Or (in any letter case) are combined the
						// same way as the operators.
						if (string.Equals(_name, "And", StringComparison.OrdinalIgnoreCase))
						{
							return GetNameStaticConditionValueRanges_And(_children, name, out isValid);
						}
						else if (string.Equals(_name, "Or", StringComparison.OrdinalIgnoreCase))
						{
							return GetNameStaticConditionValueRanges_Or(_children, name, out isValid);
						}

						HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
						AddReferencedNamesToSet(names);
						// Any other function is valid only if name does not appear inside it. It
						// never yields ranges.
						isValid = !names.Contains(name);
					}
					return null;

				case ExpressionNodeType.Not:

				case ExpressionNodeType.Cat:
				case ExpressionNodeType.Add:
				case ExpressionNodeType.Sub:
				case ExpressionNodeType.Mul:
				case ExpressionNodeType.FDiv:
				case ExpressionNodeType.IDiv:
				case ExpressionNodeType.Mod:
				case ExpressionNodeType.Pow:

				case ExpressionNodeType.Pos:
				case ExpressionNodeType.Neg:

				case ExpressionNodeType.Number:
				case ExpressionNodeType.String:
				case ExpressionNodeType.DateTime:
				case ExpressionNodeType.Null:
				case ExpressionNodeType.Name:
					{
						HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
						AddReferencedNamesToSet(names);
						// For every other node type, a tree that mentions name is invalid for
						// range analysis, so "Not [a] = 1" is invalid for a. One that does not
						// mention it gives no limit.
						isValid = !names.Contains(name);
					}
					return null;

				default:
					throw new InvalidOperationException("Unexpected type = " + _nodeType.ToString());
			}
		}

		/// <summary>
		/// Intersects the children's ranges. Children with no limit are skipped. Each later child's
		/// ranges are crossed with the ranges collected so far through
		/// ExpressionValueRange.Intersect, keeping every non-null result. If no pair gives a
		/// result, an empty array comes back, which differs from null (no limit). Any invalid child
		/// makes the whole And invalid.
		/// </summary>
		private static ExpressionValueRange[] GetNameStaticConditionValueRanges_And(Expression[] children, string name, out bool isValid)
		{
			List<ExpressionValueRange> ranges = null;
			foreach (Expression child in children)
			{
				bool childIsValid;
				ExpressionValueRange[] childRanges = child.GetNameStaticConditionValueRanges(name, out childIsValid);
				if (childIsValid == false)
				{
					// Unsupported operation or names
					isValid = false;
					return null;
				}

				if (childRanges != null)
				{
					if (ranges == null)
					{
						// First non-null child
						ranges = new List<ExpressionValueRange>(childRanges);
					}
					else
					{
						// Subsequent child
						List<ExpressionValueRange> newRanges = new List<ExpressionValueRange>();
						foreach (ExpressionValueRange childRange in childRanges)
						{
							foreach (ExpressionValueRange range in ranges)
							{
								ExpressionValueRange newRange = ExpressionValueRange.Intersect(range, childRange);
								if (newRange != null)
								{
									newRanges.Add(newRange);
								}
							}
						}
						ranges = newRanges;
					}
				}
			}

			// Names (in this point of the expression term) were found and
			// supported range operations were encountered
			isValid = true;

			if (ranges == null)
			{
				// No names found
				return null;
			}
			return ranges.ToArray();
		}

		/// <summary>
		/// Unions the children's ranges. A child with no limit makes the whole Or unlimited, and
		/// the remaining children are not examined. Each new range goes into the first collected
		/// range that ExpressionValueRange.Union accepts, and otherwise is appended. Ranges already
		/// in the list are not merged with each other again.
		/// </summary>
		private static ExpressionValueRange[] GetNameStaticConditionValueRanges_Or(Expression[] children, string name, out bool isValid)
		{
			List<ExpressionValueRange> ranges = null;
			foreach (Expression child in children)
			{
				bool childIsValid;
				ExpressionValueRange[] childRanges = child.GetNameStaticConditionValueRanges(name, out childIsValid);
				if (childIsValid == false)
				{
					// Unsupported operation or names
					isValid = false;
					return null;
				}

				if (childRanges == null)
				{
					// Not static, or no names found, signal full range
					ranges = null;
					break;
				}

				if (ranges == null)
				{
					// First non-null child
					ranges = new List<ExpressionValueRange>(childRanges);
				}
				else
				{
					// Subsequent child
					foreach (ExpressionValueRange childRange in childRanges)
					{
						bool isMerged = false;
						for (int i = 0; i < ranges.Count; i++)
						{
							ExpressionValueRange merged = ExpressionValueRange.Union(childRange, ranges[i]);
							if (merged != null)
							{
								// Found a range that could extend the existing range list, so register the new range combining the two
								ranges[i] = merged;
								isMerged = true;
								break;
							}
						}

						if (!isMerged)
						{
							// Couldn't find an existing range with a merge, so just tack it on to the end
							ranges.Add(childRange);
						}
					}
				}
			}

			// Names (in this point of the expression term) were found and
			// supported range operations were encountered
			isValid = true;

			if (ranges == null)
			{
				// No names found
				return null;
			}
			return ranges.ToArray();
		}

		/// <summary>
		/// Invariant culture keeps '.' as the decimal separator, so 1.5 is written as "1.5" on any
		/// locale.
		/// </summary>
		public static string FormatSqlValue(double value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Doubles each single quote and wraps the text in single quotes, placing the prefix before
		/// the opening quote: it's with prefix N becomes N'it''s'. Null is written as ''.
		/// </summary>
		public static string FormatSqlValue(string value, string dbStringLiteralPrefix)
		{
			return dbStringLiteralPrefix + "\'" + (value ?? string.Empty).Replace("\'", "\'\'") + "\'";
		}

		/// <summary>
		/// With '#' the date is written to whole seconds with a space before the time. Any other
		/// delimiter gets the ISO-style form with a literal 'T' and milliseconds, and the delimiter
		/// goes on both ends.
		/// </summary>
		public static string FormatSqlValue(DateTime value, char dbDateLiteralDelimiter)
		{
			string formatText;
			if (dbDateLiteralDelimiter == '#')
			{
				formatText = "yyyy-MM-dd HH:mm:ss";
			}
			else
			{
				formatText = @"yyyy-MM-dd\THH:mm:ss.fff";
			}
			return dbDateLiteralDelimiter.ToString() + value.ToString(formatText, CultureInfo.InvariantCulture) + dbDateLiteralDelimiter.ToString();
		}

		/// <summary>
		/// Builds a debug form, not formula syntax. Operator nodes are wrapped in braces, names in
		/// [ ], and calls are written as [name](args). An Add node over Name a and Number 1 prints
		/// "{[a] + 1}".
		/// </summary>
		public override string ToString()
		{
			switch (_nodeType)
			{
				case ExpressionNodeType.Bracket:
					return string.Format("({0})", _children[0].ToString());

				case ExpressionNodeType.Equals:
				case ExpressionNodeType.NotEquals:
				case ExpressionNodeType.LessThan:
				case ExpressionNodeType.LessThanEquals:
				case ExpressionNodeType.GreaterThan:
				case ExpressionNodeType.GreaterThanEquals:
					{
						string separator;
						switch (_nodeType)
						{
							case ExpressionNodeType.Equals:
								separator = "=";
								break;
							case ExpressionNodeType.NotEquals:
								separator = "<>";
								break;
							case ExpressionNodeType.LessThan:
								separator = "<";
								break;
							case ExpressionNodeType.LessThanEquals:
								separator = "<=";
								break;
							case ExpressionNodeType.GreaterThan:
								separator = ">";
								break;
							case ExpressionNodeType.GreaterThanEquals:
								separator = ">=";
								break;
							default:
								separator = "??";
								break;
						}
						StringBuilder sb = new StringBuilder();
						sb.Append('{').Append(_children[0].ToString());
						for (int i = 1; i < _children.Length; i++)
						{
							sb.Append(' ').Append(separator).Append(' ').Append(_children[i].ToString());
						}
						sb.Append("}");
						return sb.ToString();
					}

				case ExpressionNodeType.And:
				case ExpressionNodeType.Or:
				case ExpressionNodeType.Cat:
				case ExpressionNodeType.Add:
				case ExpressionNodeType.Sub:
				case ExpressionNodeType.Mul:
				case ExpressionNodeType.FDiv:
				case ExpressionNodeType.IDiv:
				case ExpressionNodeType.Mod:
				case ExpressionNodeType.Pow:
					{
						string separator;
						switch (_nodeType)
						{
							case ExpressionNodeType.And:
								separator = "And";
								break;
							case ExpressionNodeType.Or:
								separator = "Or";
								break;
							case ExpressionNodeType.Cat:
								separator = "&";
								break;
							case ExpressionNodeType.Add:
								separator = "+";
								break;
							case ExpressionNodeType.Sub:
								separator = "-";
								break;
							case ExpressionNodeType.Mul:
								separator = "*";
								break;
							case ExpressionNodeType.IDiv:
								separator = @"\";
								break;
							case ExpressionNodeType.FDiv:
								separator = "/";
								break;
							case ExpressionNodeType.Mod:
								separator = "Mod";
								break;
							case ExpressionNodeType.Pow:
								separator = "^";
								break;
							default:
								separator = "??";
								break;
						}
						StringBuilder sb = new StringBuilder();
						sb.Append('{').Append(_children[0].ToString());
						for (int i = 1; i < _children.Length; i++)
						{
							sb.Append(' ').Append(separator).Append(' ').Append(_children[i].ToString());
						}
						sb.Append("}");
						return sb.ToString();
					}

				case ExpressionNodeType.Not:
				case ExpressionNodeType.Pos:
				case ExpressionNodeType.Neg:
					{
						string prefix;
						switch (_nodeType)
						{
							case ExpressionNodeType.Not:
								prefix = "Not ";
								break;
							case ExpressionNodeType.Pos:
								prefix = "+";
								break;
							case ExpressionNodeType.Neg:
								prefix = "-";
								break;
							default:
								prefix = "?? ";
								break;
						}
						return string.Format("{0}{1}{2}{3}", "{", prefix, _children[0].ToString(), "}");
					}

				case ExpressionNodeType.Number:
				case ExpressionNodeType.String:
				case ExpressionNodeType.DateTime:
					// Literal nodes print their value through AsString, so the text may differ
					// from the source token.
					return _value.AsString();

				case ExpressionNodeType.Null:
					return "NULL";

				case ExpressionNodeType.Name:
					return string.Format("[{0}]", _name);

				case ExpressionNodeType.Function:
					{
						StringBuilder sb = new StringBuilder();

						string separator = "";
						sb.Append('[').Append(_name).Append("](");
						for (int i = 0; i < _children.Length; i++)
						{
							sb.Append(separator).Append(_children[i].ToString());
							separator = ", ";
						}
						sb.Append(')');
						return sb.ToString();
					}

				default:
					return "????";
			}
		}

		/// <summary>
		/// Full formula grammar, one GrammarLevel per row, in this order: And/Or, Not, comparisons,
		/// &amp;, + and -, * / \ Mod, ^, unary + and -, brackets, numbers, quoted strings and
		/// #-delimited dates, NULL, and finally names and calls. The boolean on each operator node
		/// is true for symbol operators and false for the word operators And, Or, Not and Mod.
		/// </summary>
		private static readonly GrammarLevel[] _grammar = new GrammarLevel[]
			{
				new GrammarLevel(GrammarLevelType.BinaryOperator,
					new GrammarNode((int)ExpressionNodeType.And, false, "And"),
					new GrammarNode((int)ExpressionNodeType.Or, false, "Or")
				),

				new GrammarLevel(GrammarLevelType.UnaryPrefixOperator,
					new GrammarNode((int)ExpressionNodeType.Not, false, "Not")
				),

				new GrammarLevel(GrammarLevelType.BinaryOperator,
					new GrammarNode((int)ExpressionNodeType.NotEquals, true, "<>"),
					new GrammarNode((int)ExpressionNodeType.LessThanEquals, true, "<="),
					new GrammarNode((int)ExpressionNodeType.GreaterThanEquals, true, ">="),
					new GrammarNode((int)ExpressionNodeType.Equals, true, "="),
					new GrammarNode((int)ExpressionNodeType.LessThan, true, "<"),
					new GrammarNode((int)ExpressionNodeType.GreaterThan, true, ">")
				),

				new GrammarLevel(GrammarLevelType.BinaryOperator,
					new GrammarNode((int)ExpressionNodeType.Cat, true, "&")
				),

				new GrammarLevel(GrammarLevelType.BinaryOperator,
					new GrammarNode((int)ExpressionNodeType.Add, true, "+"),
					new GrammarNode((int)ExpressionNodeType.Sub, true, "-")
				),

				new GrammarLevel(GrammarLevelType.BinaryOperator,
					new GrammarNode((int)ExpressionNodeType.Mul, true, "*"),
					new GrammarNode((int)ExpressionNodeType.FDiv, true, "/"),
					new GrammarNode((int)ExpressionNodeType.IDiv, true, @"\"),
					new GrammarNode((int)ExpressionNodeType.Mod, false, "Mod")
				),

				new GrammarLevel(GrammarLevelType.BinaryOperator,
					new GrammarNode((int)ExpressionNodeType.Pow, true, "^")
				),

				new GrammarLevel(GrammarLevelType.UnaryPrefixOperator,
					new GrammarNode((int)ExpressionNodeType.Pos, true, "+"),
					new GrammarNode((int)ExpressionNodeType.Neg, true, "-")
				),

				new GrammarLevel(GrammarLevelType.Bracket,
					new GrammarNode[] { new GrammarNode((int)ExpressionNodeType.Bracket, true, "(", ")") },
					false
				),

				new GrammarLevel(GrammarLevelType.UnparsedMatch,
					new GrammarNode((int)ExpressionNodeType.Number, MatchNumber)
				),

				new GrammarLevel(GrammarLevelType.UnparsedString,
					new GrammarNode((int)ExpressionNodeType.String, MatchString, "\"", "\""),
					new GrammarNode((int)ExpressionNodeType.DateTime, MatchDateTime, "#", "#")
				),

				new GrammarLevel(GrammarLevelType.UnparsedMatch,
					new GrammarNode((int)ExpressionNodeType.Null, MatchNull)
				),

				new GrammarLevel(GrammarLevelType.Custom,
					new GrammarNode(TryParseIdentifierOrFunction, ",", "[", "]")
				),
			};

		/// <summary>
		/// Restricted grammar for ParseForJoin with no comparisons, arithmetic or literals.
		/// Function arguments are parsed with this same grammar, because
		/// TryParseIdentifierOrFunction hands on the grammar it was called with.
		/// </summary>
		private static readonly GrammarLevel[] _grammarForJoin = new GrammarLevel[]
			{
				new GrammarLevel(GrammarLevelType.BinaryOperator,
					new GrammarNode((int)ExpressionNodeType.And, false, "And"),
					new GrammarNode((int)ExpressionNodeType.Or, false, "Or")
				),

				new GrammarLevel(GrammarLevelType.Bracket,
					new GrammarNode[] { new GrammarNode((int)ExpressionNodeType.Bracket, true, "(", ")") },
					false
				),

				new GrammarLevel(GrammarLevelType.Custom,
					new GrammarNode(TryParseIdentifierOrFunction, ",", "[", "]")
				),
			};
	}
}
