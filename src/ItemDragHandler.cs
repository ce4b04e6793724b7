/*
 * Lets an item be dragged with the left mouse button during the pause phase, then settles it when
 * it is not dragged. It is swapped with another item it overlaps, snapped onto the last Box it
 * touched, or returned to its own start. The other item also carries this component, and the two
 * exchange their stored starts.
 */
using UnityEngine;

public class ItemDragHandler : MonoBehaviour
{
    private ItemDragHandler cube;
    private Box box;
    private Vector2 startPosition;

    private bool cubeCollision;
    private bool isInDrag;

    private float startPosX;
    private float startPosY;

    // Start is called before the first frame update

    void Start()
    {
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
        if (isInDrag)
        {
            
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.localPosition = new Vector3(pos.x - startPosX, pos.y - startPosY, 0);
        }

        if (!isInDrag)
        {
            // The settle runs on every undragged frame except one in which the left button was
            // just pressed.
            if (!Input.GetMouseButtonDown(0))
            {
                if (cubeCollision)
                {
                    // In a swap, this item takes the other's start and the other takes this item's
                    // start, and both starts are then re-recorded. For example, A with start (0,0)
                    // and B with start (2,0) end with A at (2,0) and B at (0,0), and those become
                    // their starts.
                    transform.position = cube.startPosition;
                    cube.gameObject.transform.position = startPosition;
                    cube.startPosition = cube.gameObject.transform.position;
                    startPosition = transform.position;

                }
                else if (box != null)
                {
                    transform.position = box.boxPosition;
                    startPosition = transform.position;
                }
                else
                {
                    transform.position = startPosition;
                }
            }
         }



    }

    private void OnMouseDown()
    {
       
        if (Input.GetMouseButtonDown(0) && LevelManager.Instance.pause)
        {
           
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            startPosX = pos.x - this.transform.localPosition.x;
            startPosY = pos.y - this.transform.localPosition.y;
            isInDrag = true;
        }

    }

    private void OnMouseUp()
    {
        isInDrag = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // box is not cleared on exit, so the last Box touched stays the snap target.
        if(collision.gameObject.CompareTag("Box"))
        {
            box = collision.gameObject.GetComponent<Box>();

        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Action"))
        {
            cube = collision.gameObject.GetComponent<ItemDragHandler>();
            cubeCollision = true;
            // Clearing box means that once this item leaves the other one, it returns to its start
            // rather than to an earlier Box.
            box = null;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Action"))
        {
            cube = null;
            cubeCollision = false;
        }
    }
}
