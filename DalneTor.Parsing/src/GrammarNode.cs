namespace DalneTor.Parsing
{
    public delegate bool GrammarMatchMethod (string token);
    public delegate bool GrammarParseMethod (string[] tokens, GrammarLevel[] grammar, NodeFactoryMethod nodeFactory, object grammarContext, out object expr, out string errorText, ref int tokenIndex);
    public delegate object NodeFactoryMethod (int type, string @string, object[] children, object nodeContext);

    /// <summary>
    /// One alternative within a level; which fields matter depends on the level type that owns it.
    /// </summary>
    public sealed class GrammarNode
    {
        public readonly int SubType;
        /// <summary>
        /// Only Bracket, BinaryOperator and UnaryPrefixOperator nodes with this set add String1 and
        /// String2 to the tokenizer's delimiters; otherwise those strings must already arrive as
        /// separate tokens.
        /// </summary>
        public readonly bool StringsAreDelimiters;
        public readonly string String1;
        public readonly string String2;

        // Matcher is used by UnparsedMatch.
        // If used by UnparsedString, String1 + String2 are the delimiters, and matcher is optional.
        public readonly GrammarMatchMethod Matcher;

        // Parser is used by Custom.
        // Each node must try parsing tokens until a YES or a NO answer is generated, then must return with appropriate flag value and error text.
        public readonly GrammarParseMethod Parser;
        public readonly string CustomDelimiter;

        public GrammarNode(int subtype, bool stringsAreDelimiters, string string1)
        {
            this.SubType = subtype;
            this.StringsAreDelimiters = stringsAreDelimiters;
            this.String1 = string1;
        }

        public GrammarNode(int subtype, bool stringsAreDelimiters, string string1, string string2)
        {
            this.SubType = subtype;
            this.StringsAreDelimiters = stringsAreDelimiters;
            this.String1 = string1;
            this.String2 = string2;
        }

        public GrammarNode(int subtype, GrammarMatchMethod matcher)
        {
            this.SubType = subtype;
            this.Matcher = matcher;
        }

        public GrammarNode(int subtype, GrammarMatchMethod matcher, string string1, string string2)
        {
            this.SubType = subtype;
            this.Matcher = matcher;
            this.String1 = string1;
            this.String2 = string2;
        }

        /// <summary>
        /// SubType is always -1 here because the parser itself builds the result. A non-empty
        /// delimiter becomes a tokenizer delimiter, and a non-empty String1 opens a quoted span
        /// ended by String2.
        /// </summary>
        public GrammarNode(GrammarParseMethod parser, string delimiter, string string1, string string2) : this (-1, false, string1, string2)
        {
            this.CustomDelimiter = delimiter;
            this.Parser = parser;
        }
    }
}
