/*
 * Looks up named resources; colours have their own try-style lookup that returns a nullable int.
 */
namespace AMSApp.Helpers
{
    public interface IResources
    {
        bool GetColorAsInt(string name, out int? value);
        bool TryGetValue(string name, out object value);
    }
}
