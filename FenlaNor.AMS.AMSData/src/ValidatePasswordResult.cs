/*
 * Holds the outcome of a password check as one flag per rule, such as length, match with the
 * confirmation, difference from the username, trimming, guessability and character classes. Every
 * flag starts true, so a rule only counts as failed once validation code sets its flag to false.
 */
namespace FenlaNor.AMS.AMSData
{
    public sealed class ValidatePasswordResult
    {
        public bool IsValidLength { get; set; }
        public bool IsPasswordEqualToConfirmPassword { get; set; }
        public bool IsPasswordDifferentToUsername { get; set; }
        public bool IsPasswordTrimmed { get;set;}
        public bool IsPasswordTrickyToGuess { get; set; }

        public bool IsLowerCaseLetterInPassword { get; set; }
        public bool IsUpperCaseLetterInPassword { get; set; }
        public bool IsDigitInPassword { get; set; }
        public bool IsOtherCharacterInPassword { get; set; }
                
        /// <summary>
        /// Defaulting to true means any rule the validator does not evaluate reads as passed.
        /// </summary>
        public ValidatePasswordResult()
        {
            IsValidLength = true;
            IsPasswordEqualToConfirmPassword = true;
            IsPasswordDifferentToUsername = true;
            IsPasswordTrimmed = true;
            IsPasswordTrickyToGuess = true;

            IsLowerCaseLetterInPassword = true;
            IsUpperCaseLetterInPassword = true;
            IsDigitInPassword = true;
            IsOtherCharacterInPassword = true;
        }
    }
}
