namespace FenlaNor.AMS.App
{
    public enum SyncContext
    {
        None, AssessmentEntry, Unknown = 28
    }
}
