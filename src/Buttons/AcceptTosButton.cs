/*
 * When the button's payload runs, sets the accepted-TOS flag in player preferences and saves the
 * preferences.
 */
using Core.Loading;
using UI.Primitives;

namespace UI.Buttons
{
    public class AcceptTosButton : ButtonSubscriber
    {
        protected override void Payload()
        {
            PlayerPreferences.acceptedTOS = true;
            PlayerPreferences.Save();
        }
    }
}
