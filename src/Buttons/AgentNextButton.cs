/*
 * Keeps the button interactable only while the agent last selected on the agent bus is unlocked;
 * its payload itself does nothing.
 */
using Pawn.Agents;
using UI.Primitives;

namespace UI.Buttons
{
	public class AgentNextButton : ButtonSubscriber
	{
		private void OnEnable() => 
			AgentMessageBus.OnSelectAgent += OnChooseAgent;
		
		private void OnDisable() => 
			AgentMessageBus.OnSelectAgent -= OnChooseAgent;

		private void OnChooseAgent(Agent agent) => 
			button.interactable = agent.isUnlocked;

		protected override void Payload() { }
	}
}
