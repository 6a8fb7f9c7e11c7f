/*
 * The damage amount that Player.ReceiveDamage subtracts from the player's health.
 */
namespace Pawn.Player
{
    public class DamageData
    {
        public float amount;
    }
}
