/*
 * Turns each left mouse button release into selection events by hit-testing the world point under
 * the cursor. A Cell takes priority, then a Bet, then an AnnouncedBetCell, so at most one
 * selection event fires per release. onMouseClickEvent fires after it on every release, even when
 * nothing was hit. Each lookup returns null when there is no main camera, no collider under the
 * cursor, or the hit collider lacks the wanted component.
 */
using Pelrevel.Roulette2D.Core;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelrevel.Roulette2D.Actions
{
    public class MouseActions : MonoBehaviour
    {
        [FormerlySerializedAs("OnCellSelectedEvent")]
        public CellSelectedEvent onCellSelectedEvent = new CellSelectedEvent();

        [FormerlySerializedAs("OnAnnouncedBetCellSelectedEvent")]
        public AnnouncedBetCellSelectedEvent onAnnouncedBetCellSelectedEvent = new AnnouncedBetCellSelectedEvent();

        [FormerlySerializedAs("OnBetSelectedEvent")]
        public BetSelectedEvent onBetSelectedEvent = new BetSelectedEvent();

        [FormerlySerializedAs("OnMouseClickEvent")]
        public MouseClickEvent onMouseClickEvent = new MouseClickEvent();
        
        /// <summary>
        /// Runs every frame but acts only on the frame the button is released.
        /// </summary>
        private void Update()
        {
            if (!Input.GetMouseButtonUp(0))
            {
                return;
            }

            CellSelectedEventData cellData = CellUnderMouse();
            if (cellData != null)
            {
                onCellSelectedEvent.Invoke(cellData);
            }
            else
            {
                Bet bet = BetUnderMouse();
                if (bet != null)
                {
                    onBetSelectedEvent.Invoke(bet);
                }
                else
                {
                    AnnouncedBetCell announcedBetCell = AnnouncedBetCellUnderMouse();
                    if(announcedBetCell!=null)
                        onAnnouncedBetCellSelectedEvent.Invoke(announcedBetCell);
                }
            }
            // Raised even when a selection event already fired, so listeners can react to any
            // click.
            onMouseClickEvent.Invoke();
        }

        private static CellSelectedEventData CellUnderMouse()
        {
            if (Camera.main == null)
            {
                return null;
            }

            // The Vector3 result is narrowed to x and y, dropping the camera-depth z.
            Vector2 mousePos2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // A zero direction turns the raycast into a point test that returns a collider
            // overlapping the cursor position.
            RaycastHit2D hit = Physics2D.Raycast(mousePos2D, Vector2.zero);

            if (!hit)
            {
                return null;
            }

            Cell c = hit.transform.GetComponent<Cell>();

            // Position becomes a Vector3 with z 0, built from the 2D point.
            return c != null ? new CellSelectedEventData { Cell = c, Position = mousePos2D } : null;
        }

        private static Bet BetUnderMouse()
        {
            if (Camera.main == null)
            {
                return null;
            }

            Vector2 mousePos2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            RaycastHit2D hit = Physics2D.Raycast(mousePos2D, Vector2.zero);

            if (!hit)
            {
                return null;
            }

            // Only the first collider hit is inspected; if it has no Bet, the result is null even
            // when another collider there has one.
            return hit.transform.GetComponent<Bet>();
        }

        private static AnnouncedBetCell AnnouncedBetCellUnderMouse()
        {
            if (Camera.main == null)
            {
                return null;
            }

            Vector2 mousePos2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            RaycastHit2D hit = Physics2D.Raycast(mousePos2D, Vector2.zero);

            if (!hit)
            {
                return null;
            }

            return hit.transform.GetComponent<AnnouncedBetCell>();
        }
    }
}
