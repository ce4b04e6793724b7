/*
 * While LevelManager is paused, dragging with the right mouse button pans the camera horizontally.
 * While playing, LateUpdate keeps the camera on the player, one unit lower, at z -10.
 */
using UnityEngine;

public class HandlerCamera : MonoBehaviour
{
    public float dragSpeed = 2f;
    Vector3 dragOrigin;

    private void Update()
    {
        if (LevelManager.Instance.pause)
        {
            if (Input.GetMouseButtonDown(1))
            {
                dragOrigin = Input.mousePosition;
                return;
            }

            if (!Input.GetMouseButton(1)) return;

            // The offset is measured from the press point, not from the last frame, so holding the
            // cursor away from the origin keeps panning every frame.
            Vector3 drag = Camera.main.ScreenToViewportPoint(Input.mousePosition - dragOrigin);
            Vector3 move = new Vector3(drag.x * dragSpeed, 0, 0);

            transform.Translate(move, Space.World);
        }

    }


    private void LateUpdate()
    {
        if (LevelManager.Instance.play)
            transform.position = new Vector3(Player.Instance.transform.position.x, Player.Instance.transform.position.y - 1, -10);
    }
}
