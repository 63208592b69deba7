/*
 * Turns an expression string into a tree built by the caller's node factory. Tokenize splits the
 * text using the delimiter and quote strings declared by the grammar's nodes, then a recursive
 * descent walks the tokens through the grammar levels. Levels are tried in array order from index
 * 0, and a level whose nodes do not match hands the same token to the next level, so earlier
 * levels bind more loosely. Binary operator levels parse their operands at the following level,
 * while brackets restart at level 0. A shared ref token index is the cursor and moves only when a
 * parse succeeds.
 */
using System;
using System.Collections.Generic;

namespace DalneTor.Parsing
{
    public static class GrammarParser
    {
        /// <summary>
        /// Throwing wrapper over TryParse; the FormatException message always names the input and
        /// adds the parser's error text on a new line when there is any.
        /// </summary>
        public static object Parse(string value, GrammarLevel[] grammar, NodeFactoryMethod nodeFactory, object grammarContext)
        {
            object obj;
            string errorText;

            if (!TryParse(value, grammar, nodeFactory, grammarContext, out obj, out errorText))
            {
                string message = "Could not parse expression = " + value;
                if (!string.IsNullOrEmpty (errorText))
                    message = message + Environment.NewLine + errorText;
                throw new FormatException(message);
            }

            return obj;
        }

        /// <summary>
        /// Succeeds only if the whole token list is consumed. For example, with a grammar of plain
        /// matches only, "a b" parses "a", leaves tokenIndex at 1 of 2 and fails with "Incomplete
        /// parse; next token = b".
        /// </summary>
        public static bool TryParse(string value, GrammarLevel[] grammar, NodeFactoryMethod nodeFactory, object grammarContext, out object expr, out string errorText)
        {
            string[] tokens;

            tokens = Tokenize(value, grammar, out errorText);
            // A null array means the input ended inside a quoted string and errorText is already
            // set; an empty array comes from empty or whitespace-only input.
            if (tokens == null || tokens.Length == 0)
            {
                if (string.IsNullOrEmpty(errorText))
                    errorText = "No tokens found";
                expr = null;
                return false;
            }

            int tokenIndex;

            tokenIndex = 0;
            if (!TryParse(tokens, grammar, nodeFactory, grammarContext, out expr, out errorText, ref tokenIndex))
                return false;

            if (tokenIndex < tokens.Length)
            {
                errorText = "Incomplete parse; next token = " + tokens[tokenIndex];
                return false;
            }

            return true;
        }

        /// <summary>
        /// Produces tokens in input order: whitespace separates tokens and is dropped, each
        /// delimiter becomes its own token, and a quoted string becomes the start token, one
        /// content token (omitted when empty) and the terminator token. Delimiters are matched
        /// case-insensitively, but the emitted text keeps the input's casing.
        /// </summary>
        private static string[] Tokenize(string value, GrammarLevel[] grammar, out string errorText)
        {
            List<string> allDelimiters;
            List<string> stringDelimiters;
            List<string> stringTerminators;
            Dictionary<char, string[]> delimitersByStartChar;
            Dictionary<char, int[]> stringDelimitersByStartChar;
            List<string> tokensList;
            int charIndex;
            int tokenStartIndex;
            int currentStringIndex;
            int currentStringNestingCount;
            bool endOfInput;
            bool isWhitespaceChar;
            string delimiterMatch;
            
            // Gather lists of the node types that consume tokens.
            allDelimiters = new List<string>();
            stringDelimiters = new List<string>();
            stringTerminators = new List<string>();

            // UnparsedMatch levels add no delimiters and reach the default branch; their tokens
            // only come from whitespace and other delimiters.
            foreach (GrammarLevel level in grammar)
            {
                switch (level.Type)
                {
                    case GrammarLevelType.Bracket:
                    case GrammarLevelType.BinaryOperator:
                    case GrammarLevelType.UnaryPrefixOperator:
                        foreach (GrammarNode node in level.Nodes)
                        {
                            // Bracket and operator strings split tokens only when the node asks
                            // for it, so word-like operators can be left to split on whitespace
                            // alone.
                            if (node.StringsAreDelimiters)
                            {
                                if (!string.IsNullOrEmpty(node.String1))
                                    allDelimiters.Add(node.String1);
                                if (!string.IsNullOrEmpty(node.String2))
                                    allDelimiters.Add(node.String2);
                            }
                        }
                        break;

                    case GrammarLevelType.UnparsedString:
                        foreach (GrammarNode node in level.Nodes)
                        {
                            // UnparsedString nodes always contribute both strings.
                            // stringDelimiters and stringTerminators stay parallel, so index i
                            // pairs a start string with its terminator.
                            stringDelimiters.Add(node.String1);
                            stringTerminators.Add(node.String2);
                        }
                        break;

                    case GrammarLevelType.Custom:
                        foreach (GrammarNode node in level.Nodes)
                        {
                            if (!string.IsNullOrEmpty(node.CustomDelimiter))
                                allDelimiters.Add(node.CustomDelimiter);
                            // A Custom node with String1 also declares a quoted string, added to
                            // the same parallel lists.
                            if (!string.IsNullOrEmpty(node.String1))
                            {
                                stringDelimiters.Add(node.String1);
                                stringTerminators.Add(node.String2);
                            }
                        }
                        break;

                    default:
                        // Unary match is a-ok without delimiters.
                        continue;
                }
            }

            // Buckets delimiters by first character in grammar order. The scan takes the first
            // match in a bucket, not the longest: if "<" is listed before "<=", the input "<="
            // yields the tokens "<" and "=".
            delimitersByStartChar = new Dictionary<char, string[]>();
            for (int index = 0; index < allDelimiters.Count; index++)
            {
                char lookupChar;
                string[] list;

                lookupChar = allDelimiters[index][0];
                if (delimitersByStartChar.TryGetValue(lookupChar, out list))
                {
                    Array.Resize(ref list, list.Length + 1);
                    list[list.Length - 1] = allDelimiters[index];
                }
                else
                {
                    list = new string[] { allDelimiters[index] };
                }
                delimitersByStartChar[lookupChar] = list;
            }

            // String starts are stored as indexes into the parallel lists so that, once a start
            // matches, the matching terminator can be found.
            stringDelimitersByStartChar = new Dictionary<char, int[]>();
            for (int index = 0; index < stringDelimiters.Count; index++)
            {
                char lookupChar;
                int[] list;

                lookupChar = stringDelimiters[index][0];
                if (stringDelimitersByStartChar.TryGetValue(lookupChar, out list))
                {
                    Array.Resize(ref list, list.Length + 1);
                    list[list.Length - 1] = index;
                }
                else
                {
                    list = new int[] { index };
                }
                stringDelimitersByStartChar[lookupChar] = list;
            }

            // Tokenize the input expression.
            tokensList = new List<string>();
            charIndex = 0;
            tokenStartIndex = 0;
            // -1 means the scan is outside any quoted string. The nesting count tracks repeated
            // start strings inside a string whose start and end differ.
            currentStringIndex = -1;
            currentStringNestingCount = 0;

            // Each pass either extends the current token by one character or ends it at
            // whitespace, a delimiter or end of input.
            for (;;)
            {
                // End of input still goes through the boundary step below, so the last pending
                // token is flushed before the loop exits.
                endOfInput = charIndex >= value.Length;

                isWhitespaceChar = false;
                delimiterMatch = null;

                if (!endOfInput)
                {
                    // Inside a string, whitespace and ordinary delimiters are never checked, so
                    // they stay part of the content token.
                    if (currentStringIndex >= 0)
                    {
                        // The terminator is tested before the start string. With a start of "["
                        // and an end of "]", the content of "[a[b]c]" counts 1, 2 at the inner
                        // "[", 1, then 0 at the last "]", so "a[b]c" is one token.
                        if (charIndex + stringTerminators[currentStringIndex].Length <= value.Length &&
                            string.Compare(value, charIndex, stringTerminators[currentStringIndex], 0, stringTerminators[currentStringIndex].Length, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            currentStringNestingCount--;
                            if (currentStringNestingCount <= 0)
                            {
                                // When start and terminator are the same string, a terminator
                                // directly followed by another start is an escaped quote and the
                                // string goes on.
                                if (string.Equals (stringDelimiters[currentStringIndex], stringTerminators[currentStringIndex], StringComparison.Ordinal) &&
                                    charIndex + stringTerminators[currentStringIndex].Length + stringDelimiters[currentStringIndex].Length <= value.Length &&
                                    string.Compare(value, charIndex + stringTerminators[currentStringIndex].Length, stringDelimiters[currentStringIndex], 0, stringDelimiters[currentStringIndex].Length, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    // Doubled quote; treat as quote-valued string.
                                    charIndex += stringTerminators[currentStringIndex].Length + stringDelimiters[currentStringIndex].Length - 1;
                                }
                                else
                                {
                                    // Ending the string makes the terminator its own token and
                                    // flushes the content before it.
                                    delimiterMatch = stringTerminators[currentStringIndex];
                                    currentStringIndex = -1;
                                }
                            }
                        }
                        else if (charIndex + stringDelimiters[currentStringIndex].Length <= value.Length &&
                                 string.Compare(value, charIndex, stringDelimiters[currentStringIndex], 0, stringDelimiters[currentStringIndex].Length, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Only reachable when start and terminator differ, because an equal
                            // string is caught by the terminator test first.
                            currentStringNestingCount++;
                        }
                    }
                    else
                    {
                        char currentChar;

                        currentChar = value[charIndex];

                        if (Char.IsWhiteSpace(currentChar))
                        {
                            isWhitespaceChar = true;
                        }
                        else
                        {
                            string[] List;
                            int distinctTokenIndex;

                            // Ordinary delimiters are checked before string starts, so a string
                            // start that equals an ordinary delimiter is never recognised as a
                            // string.
                            if (delimitersByStartChar.TryGetValue(currentChar, out List))
                            {
                                for (distinctTokenIndex = 0; distinctTokenIndex < List.Length; distinctTokenIndex++)
                                {
                                    if (charIndex + List[distinctTokenIndex].Length <= value.Length &&
                                        string.Compare(value, charIndex, List[distinctTokenIndex], 0, List[distinctTokenIndex].Length, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        delimiterMatch = List[distinctTokenIndex];
                                        break;
                                    }
                                }
                            }

                            int[] List2;

                            if (delimiterMatch == null && stringDelimitersByStartChar.TryGetValue(currentChar, out List2))
                            {
                                for (int index2 = 0; index2 < List2.Length; index2++)
                                {
                                    string stringStart;

                                    stringStart = stringDelimiters[List2[index2]];
                                    if (charIndex + stringStart.Length <= value.Length &&
                                        string.Compare(value, charIndex, stringStart, 0, stringStart.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        delimiterMatch = stringStart;
                                        currentStringIndex = List2[index2];
                                        // The opening delimiter counts as the first level of
                                        // nesting.
                                        currentStringNestingCount = 1;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (endOfInput || isWhitespaceChar || delimiterMatch != null)
                {
                    // Reached the end of the current token;
                    if (charIndex > tokenStartIndex)
                    {
                        int currentTokenLength;

                        currentTokenLength = charIndex - tokenStartIndex;
                        tokensList.Add(value.Substring(tokenStartIndex, currentTokenLength));
                    }
                    if (delimiterMatch != null)
                    {
                        int delimLength;

                        delimLength = delimiterMatch.Length;
                        // Takes the text from the input rather than delimiterMatch so the input's
                        // casing is kept.
                        tokensList.Add(value.Substring(charIndex, delimLength));

                        tokenStartIndex = charIndex + delimLength;
                    }
                    else
                    {
                        // Whitespace or EOF.
                        tokenStartIndex = charIndex + 1;
                    }

                    // At end of input the loop stops here, so the tokenStartIndex set just above
                    // is never used.
                    if (endOfInput)
                        break;

                    // Jumps past the delimiter, or one character past whitespace, so the scan
                    // resumes at the next token.
                    charIndex = tokenStartIndex;
                }
                else
                {
                    // This char is in the current token; advance to next.
                    charIndex++;
                }
            }

            // Input that ends inside a string fails with the terminator that was still expected.
            if (currentStringIndex >= 0)
            {
                errorText = string.Format("Unexpected end of input (missing string terminator = '{0}')", stringTerminators[currentStringIndex]);
                return null;
            }

            errorText = null;
            return tokensList.ToArray();
        }

        /// <summary>
        /// Public entry for an existing token array: parses one expression starting at the top
        /// grammar level and leaves tokenIndex on the first unconsumed token. A Custom node's
        /// Parser, which receives the same tokens and grammar, can call it for sub-expressions.
        /// </summary>
        public static bool TryParse(string[] tokens, GrammarLevel[] grammar, NodeFactoryMethod nodeFactory, object grammarContext, out object expr, out string errorText, ref int tokenIndex)
        {
            return TryParse(tokens, grammar, nodeFactory, grammarContext, out expr, out errorText, ref tokenIndex, 0);
        }

        /// <summary>
        /// Tries the level at grammarLevelIndex and moves to the next level when none of its nodes
        /// match. tokenIndex is written only on success, so a failed attempt leaves the caller's
        /// cursor where it was. Every path reads tokens[tokenIndex] at once, so callers check that
        /// at least one token remains.
        /// </summary>
        private static bool TryParse(string[] tokens, GrammarLevel[] grammar, NodeFactoryMethod nodeFactory, object grammarContext, out object expr, out string errorText, ref int tokenIndex, int grammarLevelIndex)
        {
            GrammarLevel level;
            GrammarLevelType levelType;

            expr = null;
            errorText = null;
            for (;;)
            {
                level = grammar[grammarLevelIndex];
                levelType = level.Type;
                switch (levelType)
                {
                    // An opening token starts a full expression from level 0. If the closing token
                    // is not String2, the next node and then the next level are tried with the
                    // same opening token.
                    case GrammarLevelType.Bracket:
                        foreach (GrammarNode node in level.Nodes)
                        {
                            if (string.Equals(tokens[tokenIndex], node.String1, StringComparison.OrdinalIgnoreCase))
                            {
                                int nextTokenIndex;
                                object bracketExpr;

                                nextTokenIndex = tokenIndex + 1;

                                // The open bracket was the last token, so no inner expression can
                                // follow.
                                if (nextTokenIndex >= tokens.Length)
                                {
                                    errorText = "Unexpected end of input (missing bracket expression)";
                                    return false;
                                }

                                if (!TryParse(tokens, grammar, nodeFactory, grammarContext, out bracketExpr, out errorText, ref nextTokenIndex, 0))
                                    return false;

                                if (nextTokenIndex >= tokens.Length)
                                {
                                    errorText = "Unexpected end of input (missing close bracket)";
                                    return false;
                                }

                                if (string.Equals(tokens[nextTokenIndex], node.String2, StringComparison.OrdinalIgnoreCase))
                                {
                                    nextTokenIndex++;

                                    // With CreateNodes off, the inner expression is returned as it
                                    // is, so brackets only change grouping.
                                    if (level.CreateNodes)
                                        expr = nodeFactory(node.SubType, null, new object[] { bracketExpr }, null);
                                    else
                                        expr = bracketExpr;

                                    tokenIndex = nextTokenIndex;
                                    return true;
                                }
                            }
                        }
                        break;

                    // Binary levels always return here and never fall through; the following
                    // levels are reached only through the operand parses. Same-operator runs
                    // become one n-ary node, and a change of operator nests the previous result as
                    // the first child: with + and - at one level, "a + b + c - d" gives -(+(a, b,
                    // c), d).
                    case GrammarLevelType.BinaryOperator:
                        int nextTokenIndex2;
                        object expr2;

                        nextTokenIndex2 = tokenIndex;
                        if (!TryParse(tokens, grammar, nodeFactory, grammarContext, out expr2, out errorText, ref nextTokenIndex2, grammarLevelIndex + 1))
                            return false;

                        object[] children;
                        bool handledToken;
                        int arrayIndex;
                        int nextTokenIndex3;
                        object expr3;

                        children = null;
                        do
                        {
                            handledToken = false;
                            foreach (GrammarNode node in level.Nodes)
                            {
                                // Slot 0 is kept for the left operand, which is filled in once the
                                // run ends.
                                arrayIndex = 1;
                                // An operator needs a token after it; a trailing operator is left
                                // unconsumed, so "a +" ends with an incomplete-parse error from
                                // the string TryParse.
                                while (nextTokenIndex2 + 1 < tokens.Length &&
                                       string.Equals(tokens[nextTokenIndex2], node.String1, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Parse next sub-expression on the same level.
                                    nextTokenIndex3 = nextTokenIndex2 + 1;
                                    if (!TryParse(tokens, grammar, nodeFactory, grammarContext, out expr3, out errorText, ref nextTokenIndex3, grammarLevelIndex + 1))
                                    {
                                        return false;
                                    }

                                    // Create operator node on parent level.
                                    if (children == null)
                                        children = new object[2];
                                    // Doubles the array when it is full: with length 2, the third
                                    // operand at arrayIndex 2 grows it to 4. The extra slots are
                                    // trimmed below.
                                    if (arrayIndex >= children.Length)
                                        Array.Resize(ref children, 2 * arrayIndex);
                                    children[arrayIndex] = expr3;
                                    arrayIndex = arrayIndex + 1;

                                    // Advance token index.
                                    nextTokenIndex2 = nextTokenIndex3;

                                    // Loop again until no more nodes found on this level.
                                    handledToken = true;
                                }

                                if (handledToken)
                                {
                                    children[0] = expr2;
                                    Array.Resize(ref children, arrayIndex);
                                    expr2 = nodeFactory(node.SubType, null, children, null);
                                    // Cleared so the next operator run, with its larger left
                                    // operand, starts a new children array.
                                    children = null;
                                    break;
                                }
                            }
                        } 
                        while (handledToken);

                        expr = expr2;
                        tokenIndex = nextTokenIndex2;
                        return true;

                    // The operand is parsed at this same level, so prefixes can stack, as in "- -
                    // a". An operator with no token after it is left for the later levels to try.
                    case GrammarLevelType.UnaryPrefixOperator:
                        foreach (GrammarNode node in level.Nodes)
                        {
                            if (string.Equals(tokens[tokenIndex], node.String1, StringComparison.OrdinalIgnoreCase) &&
                                tokenIndex + 1 < tokens.Length)
                            {
                                int operandTokenIndex;
                                object operand;

                                operandTokenIndex = tokenIndex + 1;
                                if (!TryParse(tokens, grammar, nodeFactory, grammarContext, out operand, out errorText, ref operandTokenIndex, grammarLevelIndex))
                                    return false;

                                expr = nodeFactory(node.SubType, null, new object[] { operand }, null);
                                tokenIndex = operandTokenIndex;
                                return true;
                            }
                        }
                        break;

                    case GrammarLevelType.UnparsedMatch:
                        foreach (GrammarNode node in level.Nodes)
                        {
                            // The first node whose Matcher accepts the token becomes a leaf
                            // holding the raw token text, and exactly one token is consumed.
                            if (node.Matcher(tokens[tokenIndex]))
                            {
                                expr = nodeFactory(node.SubType, tokens[tokenIndex], null, null);

                                // It should NEVER be possible to end up with no tokens here.
                                tokenIndex = tokenIndex + 1;
                                return true;
                            }
                        }
                        break;

                    // Expects the tokenizer's shape of start, optional content and terminator. The
                    // leaf text keeps the delimiters: the tokens ', abc and ' give 'abc'.
                    case GrammarLevelType.UnparsedString:
                        foreach (GrammarNode node in level.Nodes)
                        {
                            string tempText;
                            int terminateTokenIndex;
                            string finalString;

                            if (string.Equals(tokens[tokenIndex], node.String1, StringComparison.OrdinalIgnoreCase) &&
                                tokenIndex + 1 < tokens.Length)
                            {
                                tempText = "";
                                terminateTokenIndex = -1;

                                // Start directly followed by terminator is an empty string,
                                // because the tokenizer emits no empty content token.
                                if (string.Equals(tokens[tokenIndex + 1], node.String2, StringComparison.OrdinalIgnoreCase))
                                {
                                    terminateTokenIndex = tokenIndex + 1;
                                }
                                else
                                {
                                    if (tokenIndex + 2 < tokens.Length &&
                                        string.Equals(tokens[tokenIndex + 2], node.String2, StringComparison.OrdinalIgnoreCase))
                                    {
                                        tempText = tokens[tokenIndex + 1];
                                        terminateTokenIndex = tokenIndex + 2;
                                    }
                                }

                                if (terminateTokenIndex >= 0)
                                {
                                    finalString = tokens[tokenIndex] + tempText + tokens[terminateTokenIndex];

                                    // Matcher is an optional extra test on the full quoted text; a
                                    // rejected string lets the next node try.
                                    if (node.Matcher == null || node.Matcher(finalString))
                                    {
                                        expr = nodeFactory(node.SubType, finalString, null, null);
                                        tokenIndex = terminateTokenIndex + 1;
                                        return true;
                                    }
                                }
                            }
                        }
                        break;

                    case GrammarLevelType.Custom:
                        foreach (GrammarNode node in level.Nodes)
                        {
                            int customTokenIndex;
                            object customExpr;

                            // Each custom parser works on a copy of the cursor, so a failed
                            // attempt cannot move it. The error text of the last failing parser is
                            // kept and can be reported below.
                            customTokenIndex = tokenIndex;

                            if (node.Parser(tokens, grammar, nodeFactory, grammarContext, out customExpr, out errorText, ref customTokenIndex))
                            {
                                expr = customExpr;
                                tokenIndex = customTokenIndex;
                                return true;
                            }
                        }
                        break;

                    default:
                        // Reached only for a GrammarLevelType value outside the declared members.
                        throw new InvalidOperationException("Unexpected grammar node type = " + level.Type.ToString ());
                }

                // No node on the last level matched. The generic message is used only when no
                // deeper parse already set a more specific error.
                if (grammarLevelIndex + 1 >= grammar.Length)
                {
                    expr = null;
                    // Don't set error text if already set; it is probably a more specific syntax error.
                    if (errorText == null && tokenIndex < tokens.Length)
                        errorText = "Could not parse token = " + tokens[tokenIndex];
                    return false;
                }

                // Falls through to the next, tighter level with the same token.
                grammarLevelIndex = grammarLevelIndex + 1;
            }
        }
    }
}
