/*
 * Defines a cursor asset type and a screen-space indicator for a world target. Each frame, the
 * indicator projects a point toward the target, at most 45 units from the player, into the
 * viewport. It clamps that point inside a margin band and moves there. The pin shows when the
 * unclamped point already lies in the band; otherwise a pointer rotated toward the target shows.
 * Without a target, it moves far away and deactivates itself.
 */
using UnityEngine;

namespace UI
{
    [CreateAssetMenu(menuName = "Pellevia/Create Cursor...", fileName = "Cursor_", order = 0)]
    public class CursorValues : ScriptableObject {
        [SerializeField]
        public Texture2D cursorTexture;
        
        [SerializeField]
        public Vector2 cursorHotspot;

    }
    public class DirectionalIndicator : MonoBehaviour {
        [SerializeField]
        private GameObject pinImage;

        [SerializeField]
        private GameObject directionPointer;

        [SerializeField]
        private Vector3 pinOffset3D = Vector3.up * 3;
        
        [SerializeField]
        private Vector2 pinOffset2D = Vector3.up * 100;

        [SerializeField]
        private float relativeMargin = 0.09f;

        [SerializeField]
        protected Transform target;

        /// <summary>
        /// Scaling by aspect ratio keeps the band equally thick in pixels: at 1920x1080 with 0.09
        /// the vertical margin is 0.16, and both give 172.8 pixels.
        /// </summary>
        private float VerticalMargin => (float)Screen.width / Screen.height * relativeMargin;
        private float BorderLeft => relativeMargin;
        private float BorderRight => 1 - relativeMargin;
        private float BorderBottom => VerticalMargin;
        private float BorderTop => 1 - VerticalMargin;
        private Rect BorderRect => new Rect(BorderLeft, BorderBottom, BorderRight - BorderLeft, BorderTop - BorderBottom);
        private Vector3 PlayerPosition => Pawn.Player.Player.playerTransform.position;

        private void Update()
        {
            if (target == null)
            {
                // Once inactive, Update stops running, so only outside code can bring the
                // indicator back.
                transform.position = Vector3.up * 10000;
                gameObject.SetActive(false);
                return;
            }

            Vector3 offsetToTarget = target.position - PlayerPosition;

            // A target 100 units away is placed 45 units along the same direction, then raised by
            // pinOffset3D.
            Vector3 effectivePos = PlayerPosition + offsetToTarget.normalized * Mathf.Min(offsetToTarget.magnitude, 45f) + pinOffset3D;

            //Pin aka Target
            Vector3 viewportPosition = Camera.main.WorldToViewportPoint(effectivePos) + (Vector3)pinOffset2D / Screen.height;
            // Dividing pinOffset2D by screen height turns pixels into viewport units: 100 pixels
            // on a 1000-pixel-high screen adds 0.1.
            Vector3 borderedViewportPosition =
                new Vector3(Mathf.Clamp(viewportPosition.x, BorderLeft, BorderRight),
                            Mathf.Clamp(viewportPosition.y, BorderBottom, BorderTop));
            transform.position = Camera.main.ViewportToScreenPoint(borderedViewportPosition);

            //Direction Pointer

            float angle = Vector3.SignedAngle(Vector3.forward, offsetToTarget.normalized, Vector3.down);
            directionPointer.transform.rotation = Quaternion.Euler(0, 0, angle);
            // The unclamped position is tested, so the pin shows only when clamping changed
            // nothing.
            bool viewportWithinBorder = BorderRect.Contains(viewportPosition);
            directionPointer.SetActive(!viewportWithinBorder);
            pinImage.SetActive(viewportWithinBorder);
        }
    }
}
