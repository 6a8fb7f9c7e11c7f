/*
 * Debug button that deals 50 damage to the player singleton. It deactivates itself in Start, so it
 * stays hidden unless something enables it again.
 */
namespace UI.Buttons.Debug
{
    using Pawn.Player;
    using UI.Primitives;
    using UnityEngine;

    public class DamageButton : ButtonSubscriber
    {
        private void Start()
        {
            this.gameObject.SetActive(false);
        }

        protected override void Payload()
        {
            Player.player.ReceiveDamage(new DamageData() { amount = 50f });
        }
    }
}
