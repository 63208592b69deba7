/*
 * Names one field to sort by; ascending unless Ascending is false.
 */
namespace FenlaNor.AMS.DataAccess
{
    public class OrderByField
    {
        public bool Ascending { get; set; } = true;

        public string FieldName { get; set; }
    }
}
