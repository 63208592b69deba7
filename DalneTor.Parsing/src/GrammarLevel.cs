/*
 * Describes one level of a grammar: the level type picks how GrammarParser consumes tokens at that
 * level, Nodes lists the alternatives tried there, and CreateNodes decides whether a matched
 * bracket gets its own factory node.
 */
namespace DalneTor.Parsing
{
    public enum GrammarLevelType
    {
        Bracket,
        BinaryOperator,
        UnaryPrefixOperator,
        UnparsedMatch,
        UnparsedString,
        Custom
    }

    public sealed class GrammarLevel
    { 
        public readonly GrammarLevelType Type;
        public readonly GrammarNode[] Nodes;

        // Auto-pruning of non-leaf single-child nodes makes it harder to work programmatically with the resulting tree.
        public readonly bool CreateNodes;

        /// <summary>
        /// Defaults CreateNodes to true, so each matched bracket is wrapped in a factory node.
        /// </summary>
        public GrammarLevel(GrammarLevelType type, params GrammarNode[] nodes) : this (type, nodes, true)
        {}
        
        public GrammarLevel(GrammarLevelType type, GrammarNode[] nodes, bool createNodes)
        {
            Type = type;
            Nodes = nodes;
            CreateNodes = createNodes;
        }
     }
}
