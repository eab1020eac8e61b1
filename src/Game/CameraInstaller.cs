/*
 * A plain class with no members and no base type beyond object.
 */
namespace Game
{
    public class CameraInstaller
    {
    }
}
