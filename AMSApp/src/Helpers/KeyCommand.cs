/*
 * String constants naming keyboard commands: upper-case letters and digits map to themselves,
 * arrows to their names, and Minus and Equal to their own characters.
 */
namespace AMSApp.Helpers
{
    public static class KeyCommand
    {
        public const string A = "A";
        public const string C = "C";
        public const string E = "E";
        public const string S = "S";
        public const string D = "D";
        public const string F = "F";
        public const string G = "G";
        public const string H = "H";
        public const string J = "J";
        public const string R = "R";
        public const string U = "U";
        public const string X = "X";
        public const string DownArrow = "DownArrow";
        public const string UpArrow = "UpArrow";
        public const string LeftArrow = "LeftArrow";
        public const string RightArrow = "RightArrow";
        public const string I = "I";
        public const string O = "O";
        public const string P = "P";
        public const string Number1 = "1";
        public const string Number2 = "2";
        public const string Number3 = "3";
        public const string Number4 = "4";
        /// <summary>
        /// Delete is a single space character rather than a name like the arrow constants.
        /// </summary>
        public const string Delete = " ";
        public const string Minus = "-";
        public const string Equal = "=";
    }
}
