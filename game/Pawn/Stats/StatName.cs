/*
 * Keys for stat values; StatContainer returns 0 for a key it lacks.
 */
namespace Pawn.Stats
{
    public enum StatName
    {
        BonusChoices,
        RedraftCount,
        dvMax,
        movementSpeed,
        reboots
    }
}
