/*
 * Opens the privacy policy web page in the default browser when clicked.
 */
namespace UI.Buttons
{
    using UI.Primitives;
    using UnityEngine;

    public class TermsOfServiceButton : ButtonSubscriber
    {
        protected override void Payload() => Application.OpenURL("https://pellevia.example/privacypolicy");
    }
}
