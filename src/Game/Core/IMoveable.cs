/*
 * Declares an empty class in the core namespace; it defines no members.
 */
namespace Game.Core
{
    public class IMoveable
    {

    }
}
