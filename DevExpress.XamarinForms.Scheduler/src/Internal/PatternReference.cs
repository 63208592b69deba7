/*
 * Immutable pair of an id and a recurrence index, set once in the constructor and exposed
 * read-only; the persistence helper writes it as a RecurrenceInfo element with Id and Index
 * attributes.
 */
using DevExpress.Utils;
namespace DevExpress.XamarinForms.Scheduler.Internal {
    public class PatternReference {
        object id;
        int recurrenceIndex;
        public PatternReference(object id, int recurrenceIndex) {
            this.id = id;
            this.recurrenceIndex = recurrenceIndex;
        }
        public object Id {
            get { return id; }
        }
        public int RecurrenceIndex {
            get { return recurrenceIndex; }
        }
    }
}
