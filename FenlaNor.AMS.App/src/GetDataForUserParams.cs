using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// What the app asks the server's GetDataForUser for: which tables, with their conditions,
    /// row limits and order.
    /// </summary>
    public class GetDataForUserParams : DataForUserParams
    {
        public string Condition { get; set; }
        public string[] TableNames { get; set; }
        public string[] TableConditions { get; set; }
        public int[] TableTopN { get; set; }
        public OrderByField[][] TableOrderBy { get; set; }
    }
}
