/*
 * Exposes one person's values, read under one sport, through ILayoutValues by field index. Each
 * typed getter and setter takes the LayoutField at that index from the constructor's array and
 * passes it, with the stored sport and person, to the matching static method on
 * Common_SportLayout, so that class does the actual reading and writing.
 */
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts {
    public class PersonLayoutValues : ILayoutValues {

        private Person _person;
        /// <summary>
        /// Accessor indexes are positions in this array; the caller's array is kept by reference,
        /// so later changes to its elements are seen here.
        /// </summary>
        private LayoutField[] _layoutFields;
        private Sport _sport;

        public PersonLayoutValues(
            LayoutField[] layoutFields,
            Person person,
            Sport sport
            ) {
            _sport = sport;
            _person = person;
            _layoutFields = layoutFields;
        }

        /// <summary>
        /// An index outside the array throws IndexOutOfRangeException before Common_SportLayout is
        /// reached, and the same holds for each indexed accessor below.
        /// </summary>
        public bool GetBooleanValue(int layoutFieldIndex) {
            return Common_SportLayout.GetBooleanValue(_layoutFields[layoutFieldIndex], _sport, _person);
        }

        public System.DateTime GetDateTimeValue(int layoutFieldIndex) {
            return Common_SportLayout.GetDateTimeValue(_layoutFields[layoutFieldIndex], _sport, _person);
        }

        public double GetDoubleValue(int layoutFieldIndex) {
            return Common_SportLayout.GetDoubleValue(_layoutFields[layoutFieldIndex], _sport, _person);
        }

        /// <summary>
        /// Every field counts as present for any index, without consulting the layout fields.
        /// </summary>
        public bool GetFieldIsPresent(int fieldIndex) {
            return true;
        }

        public int GetInt32Value(int layoutFieldIndex) {
            return Common_SportLayout.GetInt32Value(_layoutFields[layoutFieldIndex], _sport, _person);
        }

        public string GetStringValue(int layoutFieldIndex) {
            return Common_SportLayout.GetStringValue(_layoutFields[layoutFieldIndex], _sport, _person);
        }

        public void SetBooleanValue(int layoutFieldIndex, bool value) {
            Common_SportLayout.SetBooleanValue(_layoutFields[layoutFieldIndex], _sport, _person, value);
        }

        public void SetDateTimeValue(int layoutFieldIndex, System.DateTime value) {
            Common_SportLayout.SetDateTimeValue(_layoutFields[layoutFieldIndex], _sport, _person, value);
        }

        public void SetDoubleValue(int layoutFieldIndex, double value) {
            Common_SportLayout.SetDoubleValue(_layoutFields[layoutFieldIndex], _sport, _person, value);
        }

        /// <summary>
        /// Presence cannot be changed, so the value is discarded.
        /// </summary>
        public void SetFieldIsPresent(int fieldIndex, bool value) { }

        public void SetInt32Value(int layoutFieldIndex, int value) {
            Common_SportLayout.SetInt32Value(_layoutFields[layoutFieldIndex], _sport, _person, value);
        }

        public void SetStringValue(int layoutFieldIndex, string value) {
            Common_SportLayout.SetStringValue(_layoutFields[layoutFieldIndex], _sport, _person, value);
        }
    }
}
