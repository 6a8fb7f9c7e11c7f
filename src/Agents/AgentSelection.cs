/*
 * Builds the agent grid from AgentHolder's agent list, using a pool of AgentDisplay tiles, then
 * selects a tile so the rest of the screen fills in through AgentMessageBus. On start it loads
 * saved unlock states, rebuilds the grid and selects the agent stored in
 * PlayerPreferences.currentAgent. After an unlock it rebuilds again so the lock markers update,
 * then reselects the newly unlocked agent.
 */
namespace UI.Agents
{
    using System.Collections.Generic;
    using System.Linq;
    using TeppichsTools.Creation.Pools;
    using Pawn.Agents;
    using UnityEngine;

    public class AgentSelection : MonoBehaviour
    {
        [SerializeField]
        private AgentHolder agentHolder;

        [SerializeField]
        private AgentDisplay displayPrefab;
        [SerializeField]
        private Transform poolParent;

        private GridSelection grid;
        private PrefabObjectPool<AgentDisplay> displayPool;

        private void Awake()
        {
            this.displayPool = new PrefabObjectPool<AgentDisplay>(this.displayPrefab, this.poolParent);
            this.grid = this.poolParent.GetComponent<GridSelection>();

            AgentMessageBus.OnUnlockAgent += this.OnUnlockAgent;
        }

        private void Start()
        {
            // Unlock states are loaded before Refresh so each tile's lock marker and tint reflect
            // saved progress.
            this.agentHolder.LoadAgentUnlockStatus();

            this.Refresh();
            // First throws if no tile's agent id matches the stored agent.
            this.displayPool.InUse.First(display => display.agent.id == Core.Loading.PlayerPreferences.currentAgent).Select();
        }

        private void OnDestroy()
        {
            AgentMessageBus.OnUnlockAgent -= this.OnUnlockAgent;
        }

        private void OnUnlockAgent(Agent agent)
        {
            this.Refresh();
            this.displayPool.InUse.First(display => display.agent == agent).Select();
        }

        private void Refresh()
        {
            // Every tile goes back to the pool first, so each rebuild starts from an empty grid.
            this.displayPool.ReleaseAll();

            foreach (Agent agent in new List<Agent>(this.agentHolder.agents))
            {
                this.displayPool.Next().SetAgent(agent);
            }

            this.grid.Refresh();
        }
    }
}
