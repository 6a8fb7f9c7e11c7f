/*
 * Quits the application when the payload runs; the editor ignores this call.
 */
using UI.Primitives;
using UnityEngine;

namespace UI.Buttons
{
    public class ExitButton : ButtonSubscriber
    {
        protected override void Payload() => Application.Quit();
    }
}
