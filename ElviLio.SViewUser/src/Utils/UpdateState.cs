/*
 * A callback type that takes no arguments and returns nothing.
 */
namespace ElviLio.SViewUser.Utils
{
    public delegate void UpdateState();
}
