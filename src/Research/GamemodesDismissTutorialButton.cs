/*
 * A click only marks the gamemode unlock as visited in player preferences.
 */
using Core.Loading;
using Research;
using UI.Primitives;

namespace UI.Research
{
    public class GamemodesDismissTutorialButton : ButtonSubscriber
    {
        protected override void Payload()
        {
            PlayerPreferences.hasVisitedGamemodeUnlock = true;
        }
    }
}
