/*
 * A click marks the research facility as visited, which ResearchLab reads on enable to decide
 * whether to show the tutorial panel.
 */
using Core.Loading;
using Research;
using UI.Primitives;

namespace UI.Research
{
    public class ResearchDismissTutorialButton : ButtonSubscriber
    {
        protected override void Payload()
        {
            PlayerPreferences.hasVisitedResearchFacility = true;
        }
    }
}
