/*
 * Shows a rotating 3D preview of the selected agent. On each selection it hides every preview
 * object, restores the turntable's starting rotation and enables the one preview whose AgentHolder
 * field matches the agent by reference. Update spins the rotation transform every frame. The
 * component is subscribed to AgentMessageBus only while it is enabled, so selections made while it
 * is disabled are not applied.
 */
namespace UI.Agents
{
    using System.Collections.Generic;
    using Pawn.Agents;
    using UnityEngine;

    public class AgentTurntablePreview : MonoBehaviour
    {
        /// <summary>
        /// Extra preview objects that are only ever hidden, in DisableAllAgents; no selection turns
        /// them on.
        /// </summary>
        [SerializeField] private List<GameObject> previewsTest = new List<GameObject>();

        [SerializeField] private GameObject previewSoldier;
        [SerializeField] private GameObject previewMechanic;
        [SerializeField] private GameObject previewGunner;
        [SerializeField] private GameObject previewTechnician;
        [SerializeField] private GameObject previewSniper;
        [SerializeField] private GameObject previewEngineer;
        [SerializeField] private GameObject previewGunfighter;
        [SerializeField] private GameObject previewCommander;
        [SerializeField] private GameObject previewArtillery;
        [SerializeField] private GameObject previewGuard;
        [SerializeField] private AgentHolder agentHolder;
        [SerializeField] private Transform rotationTransform;

        /// <summary>
        /// Degrees per second. At the default of 30, a full turn takes 12 seconds.
        /// </summary>
        [SerializeField] private float rotationSpeed = 30f;
        /// <summary>
        /// Captured once in Awake, before any spinning, so every reset returns to the pose set in
        /// the scene.
        /// </summary>
        private Quaternion standardRotation;

        private void Awake()
        {
            this.standardRotation = this.rotationTransform.rotation;
        }

        private void OnEnable()
        {
            AgentMessageBus.OnSelectAgent += this.OnSelectAgent;
            // When the component is enabled again, the turntable starts from the scene pose
            // instead of wherever it stopped.
            this.ResetRotation();
        }

        private void Update()
        {
            // Scaling by Time.deltaTime keeps the spin rate independent of frame rate; with a time
            // scale of zero the turntable stands still.
            this.rotationTransform?.Rotate(Vector3.up, Time.deltaTime * this.rotationSpeed);
        }

        private void OnDisable()
        {
            AgentMessageBus.OnSelectAgent -= this.OnSelectAgent;
        }

        private void ResetRotation()
        {
            this.rotationTransform.rotation = standardRotation;
        }

        private void OnSelectAgent(Agent agent)
        {
            // Hiding everything first means at most one preview is visible after the checks below.
            this.DisableAllAgents();
            this.ResetRotation();

            // The checks compare by reference against the holder's fields in a fixed order, and
            // the first match wins. An agent that matches none of them leaves all previews hidden.
            if (agent == this.agentHolder.soldier)
            {
                this.previewSoldier.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.mechanic)
            {
                this.previewMechanic.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.gunner)
            {
                this.previewGunner.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.technician)
            {
                this.previewTechnician.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.sniper)
            {
                this.previewSniper.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.engineer)
            {
                this.previewEngineer.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.gunfighter)
            {
                this.previewGunfighter.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.commander)
            {
                this.previewCommander.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.artillery)
            {
                this.previewArtillery.SetActive(true);
                return;
            }

            if (agent == this.agentHolder.guard)
            {
                this.previewGuard.SetActive(true);
                return;
            }
        }

        private void DisableAllAgents()
        {
            // The objects in previewsTest are hidden along with the ten named previews.
            foreach (var previewTest in this.previewsTest)
            {
                previewTest.SetActive(false);
            }

            this.previewSoldier.SetActive(false);
            this.previewMechanic.SetActive(false);
            this.previewGunner.SetActive(false);
            this.previewTechnician.SetActive(false);
            this.previewSniper.SetActive(false);
            this.previewEngineer.SetActive(false);
            this.previewGunfighter.SetActive(false);
            this.previewCommander.SetActive(false);
            this.previewArtillery.SetActive(false);
            this.previewGuard.SetActive(false);
        }
    }
}
