/*
 * Read-only contract exposing an elapsed time and an untyped argument.
 */
namespace SeasonsGreetings
{
    public interface ICallItem
    {
        int passTime { get; }
        object args { get; }
    }
}
