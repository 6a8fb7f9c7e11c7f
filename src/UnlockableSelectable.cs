/*
 * Base for selectables that stay locked until a condition from the subclass holds: on each enable,
 * the lock icon shows and interaction is off while the condition is false.
 */
using Core.Loading;
using Missions;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public abstract class UnlockableSelectable : MonoBehaviour
    {
        [SerializeField] protected GameObject lockIcon;
        [SerializeField] protected Selectable selectable;

        protected abstract bool UnlockCondition { get; }

        private void OnEnable()
        {
            Refresh();
        }

        private void Refresh()
        {
            lockIcon.SetActive(!UnlockCondition);
            selectable.interactable = UnlockCondition;
        }
    }
}
