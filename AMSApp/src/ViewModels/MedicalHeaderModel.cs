/*
 * Gives the medical pages' header its person's name, date of birth and age, with labels from the
 * app strings. Date of birth and age come out empty unless the stored date is a real date before
 * today.
 */
using System;
using System.Globalization;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The person header of the medical pages: date of birth and age, shown only when the date
    /// of birth is known.
    /// </summary>
    public class MedicalHeaderModel
    {
        private readonly Person _person;
        private readonly IAMSStrings _amsStrings;

        public MedicalHeaderModel(Person person, IAMSStrings amsStrings, SiteParametersContext store)
        {
            _person = person;
            _amsStrings = amsStrings;
            Store = store;
        }

        public SiteParametersContext Store { get; private set; }
        public string Name => PersonHelper.GetName(_person);

        /// <summary>
        /// Null person, the unknown-date value, MinValue, and today or later dates all count as
        /// unknown; DOB and Age both rely on this test.
        /// </summary>
        public bool HasDOB => _person != null && _person.DOB != FP.UnknownDate && _person.DOB != DateTime.MinValue && _person.DOB < DateTime.Today;

        public string DOBText => _amsStrings.DOB;
        public string AgeText => _amsStrings.Age;

        public string DOB => HasDOB ? _person.DOB.ToString("dd MMM yyyy", CultureInfo.CurrentUICulture) : string.Empty;

        /// <summary>
        /// Whole years on today's date.
        /// </summary>
        public string Age
        {
            get
            {
                if (!HasDOB)
                    return string.Empty;
                var today = DateTime.Today;
                var age = today.Year - _person.DOB.Year;
                // Subtracts a year when this year's birthday is still ahead. Born 20 Dec 2000, on
                // 10 Jun 2024: 2024 - 2000 = 24, but 20 Dec 2000 is after 10 Jun 2000, so 23.
                if (_person.DOB.Date > today.AddYears(-age))
                    age--;
                return age.ToString(CultureInfo.CurrentUICulture);
            }
        }
    }
}
