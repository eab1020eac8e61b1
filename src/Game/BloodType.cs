/*
 * Names the three blood types, A, B and AB, held by family tree cats.
 */
namespace Game
{
    public enum BloodType
    {
        A, 
        B, 
        AB
    }
}
