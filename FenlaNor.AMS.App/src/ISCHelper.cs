/*
 * Fetches an SCPersonSession by its integer id.
 */
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public interface ISCHelper
    {
        SCPersonSession GetPersonSession(int id);
    }
}
