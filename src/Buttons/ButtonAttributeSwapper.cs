/*
 * Base for buttons that flip between two visual states: Start applies the start state, and each
 * payload inverts the flag and reapplies it through SetAttribute.
 */
using UI.Primitives;

namespace UI.Buttons
{
    public abstract class ButtonAttributeSwapper : ButtonSubscriber
    {
        private bool isStartValue = true;
        
        protected abstract void SetAttribute(bool isStartValue);

        private void Start() => 
            SetAttribute(isStartValue);
        
        protected override void Payload()
        {
            isStartValue = !isStartValue;
            SetAttribute(isStartValue);
        }
    }
}
