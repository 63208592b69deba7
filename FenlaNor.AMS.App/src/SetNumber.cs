/*
 * Set numbers one to five valued 1 to 5, so an int cast gives the number and zero is undefined.
 */
namespace FenlaNor.AMS.App
{
    public enum SetNumber
    {
        One = 1, Two = 2, Three = 3, Four = 4, Five = 5
    }
}
