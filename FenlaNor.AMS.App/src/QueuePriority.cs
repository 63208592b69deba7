/*
 * Priorities in ascending order from VeryLow at 0 to High at 3.
 */
namespace FenlaNor.AMS.App
{
    public enum QueuePriority
    {
        VeryLow,
        Low,
        Medium,
        High
    }
}
