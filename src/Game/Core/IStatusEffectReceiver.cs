/*
 * Lets an object receive a status effect described by a StatusEffectData value.
 */
namespace Game.Core
{
    public interface IStatusEffectReceiver
    {
        void ApplyEffect(StatusEffectData effectData);
    }
}
