/*
 * Two gender values with explicit numbers: Female is 0 and Male is 1.
 */
namespace Game
{
    public enum GenderType
    {
        Female = 0,
        Male = 1,
    }
}
