/*
 * Names the damage kinds: physical, fire, ice, water, poison and Flie.
 */
namespace Game
{
    public enum DamageType
    {
        Physical,
        Fire,
        Ice,
        Water,
        Poison,
        Flie,
    }
}
