/*
 * Lists the kinds of status effect, such as fire, ice, water and poison.
 */
namespace Game
{
    public enum StatusEffectType
    {
        Fire,
        Ice,
        Water,
        Physical,
        Poison,
        Flie,
    }
}
