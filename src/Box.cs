/*
 * Stores the object's position at Start so that dragged items can snap onto it.
 */
using UnityEngine;

public class Box : MonoBehaviour {

    public Vector2 boxPosition;

    private void Start()
    {
        boxPosition = transform.position;
    }
}
