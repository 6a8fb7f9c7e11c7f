/*
 * Scrolls its object upward at a constant speed and snaps it back to a start height after it
 * passes a threshold; enabling it also resets the position.
 */
using UnityEngine;


namespace UI
{
    public class CreditsScroller : MonoBehaviour
    {
        [SerializeField]
        private float scrollSpeed = 3f;

        [SerializeField]
        private float startYPos = -230f;

        [SerializeField]
        private float repeatAtYPos = 910f;

        void OnEnable()
        {
            ResetPosition();
        }

        void Update()
        {
            transform.Translate(Vector3.up * scrollSpeed * Time.deltaTime);
            // With the defaults, one loop from -230 to 910 at 3 units per second takes 1140 / 3 =
            // 380 seconds.
            if (transform.localPosition.y > repeatAtYPos)
                ResetPosition();
        }

        private void ResetPosition()
        {
            transform.localPosition = Vector3.up * startYPos;
        }
    }
}
