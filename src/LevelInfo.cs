/*
 * Builds two rows of empty box slots at Start and places each allEvents prefab on a random,
 * distinct slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
    public List<GameObject> allEvents;
    public GameObject emptyBox;
    public int sizeGrid;
    public float posXGrid;
    public float posYGrid;
    public float posYGrid2 = -2;

    List<Vector2> pointsGrid = new List<Vector2>();
    List<Vector2> pointsGrid2 = new List<Vector2>();


    private void Start()
    {
        // Each row gets sizeGrid*2 points spaced 2 units apart from posXGrid. For example,
        // sizeGrid 2 with posXGrid 0 gives x values 0, 2, 4 and 6 on both rows. posXGrid itself is
        // advanced by this loop.
        for (int z = 0; z < sizeGrid * 2; z++)
        {
            pointsGrid.Add(new Vector2(posXGrid, posYGrid));
            pointsGrid2.Add(new Vector2(posXGrid, posYGrid2));
            posXGrid += 2;

            Instantiate(emptyBox, pointsGrid[z], Quaternion.identity);
            Instantiate(emptyBox, pointsGrid2[z], Quaternion.identity);
        }
        // Union drops duplicate points, so equal row heights leave only one row of slots.
        List<Vector2> pointsFinal = pointsGrid.Union(pointsGrid2).ToList();

        if (allEvents.Count != 0)
        {
            for (int n = 0; n < allEvents.Count && pointsFinal.Count > 0; n++)
            {
                int numero = Random.Range(0, pointsFinal.Count);
                Instantiate(allEvents[n], pointsFinal[numero], Quaternion.identity);
                pointsFinal.RemoveAt(numero);
            }
        }
    }
}
