/*
 * Declares the marker type that C# needs for init-only setters and records when the target
 * framework does not provide it.
 */
namespace System.Runtime.CompilerServices
{
    public class IsExternalInit
    {
    }
}
