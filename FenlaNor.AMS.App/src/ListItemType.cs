/*
 * Tags each kind of record shown in app lists, from assessments and sessions to health data,
 * conversations, folders, files and exercises. Values follow declaration order from zero, so
 * Assessment is 0 and SCEntitySessionExerciseListItem is 18.
 */
namespace FenlaNor.AMS.App
{
    public enum ListItemType
    {
        Assessment,
        PersonSession,
        ScheduleItem,
        Notification,
        Preference,
        StoredFile,
        DeleteQueue,
        HealthData,
        HealthDataPoint,
        HealthDataField,
        MedicalEvent,
        Consultation,
        Conversation,
        ConversationThread,
        ConversationThreadComment,
        PersonFolder,
        Exercise,
        Person,
        SCEntitySessionExerciseListItem
    }
}
