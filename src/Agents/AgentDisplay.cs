/*
 * One selectable tile in the agent grid. It shows the agent's sprite, a lock marker and a gray
 * tint for locked agents, and a highlight while selected. Clicking broadcasts the agent on
 * AgentMessageBus, and every tile listens to that same event to clear its own highlight.
 */
namespace UI.Agents
{
    using Pawn.Agents;
    using UI.Primitives;
    using UnityEngine;
    using UnityEngine.UI;

    public class AgentDisplay : ButtonSubscriber
    {
        [SerializeField]
        private UnityEngine.UI.Image image;
        [SerializeField]
        private GameObject highlightIndicator;
        [SerializeField]
        private GameObject lockedIndicator;

        public Agent agent;

        protected override void Awake()
        {
            base.Awake();
            AgentMessageBus.OnSelectAgent += this.Deselect;
        }

        private void OnDestroy()
        {
            AgentMessageBus.OnSelectAgent -= this.Deselect;
        }

        protected override void Payload() => this.Select();

        public void SetAgent(Agent newAgent)
        {
            this.agent = newAgent;
            this.image.sprite = this.agent.sprite;

            this.lockedIndicator.SetActive(!this.agent.isUnlocked);

            // ColorBlock is a struct, so the copy must be changed and assigned back before the
            // tint applies.
            var colors = this.button.colors;
            colors.normalColor = newAgent.isUnlocked ? Color.white : Color.gray;
            this.button.colors = colors;
        }

        public void Select()
        {
            // The broadcast runs first so that every tile, this one included, turns its highlight
            // off in Deselect; switching this tile's highlight on afterwards leaves only it lit.
            AgentMessageBus.InvokeOnSelectAgent(this.agent);
            this.highlightIndicator.SetActive(true);
        }

        private void Deselect(Agent newAgent)
        {
            this.highlightIndicator.SetActive(false);
        }
    }
}
