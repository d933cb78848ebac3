/*
 * Keeps the board's drawn arrows. The create event builds an arrow from a tile path, parents it
 * here and tracks it; the clear event destroys every tracked arrow and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowManager : MonoBehaviour
{
    public GridManager GameBoard;
    public BoardArrow ArrowPrefab;
    private List<BoardArrow> ActiveArrows = new List<BoardArrow>();

    private void Awake()
    {
        EventManager.OnCreateArrow += CreateArrow;
        EventManager.OnClearArrows += ClearArrows;
    }

    /// <summary>
    /// The events live on the EventManager type, so without unsubscribing they would keep calling a
    /// destroyed manager.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.OnCreateArrow -= CreateArrow;
        EventManager.OnClearArrows -= ClearArrows;
    }

    private void CreateArrow(List<GridTile> _tiles)
    {
        BoardArrow DrawnArrow = Instantiate(ArrowPrefab);
        DrawnArrow.transform.parent = transform;

        DrawnArrow.DrawLine(_tiles);
        ActiveArrows.Add(DrawnArrow);
    }

    private void ClearArrows()
    {
        foreach(BoardArrow Arrow in ActiveArrows)
            Destroy(Arrow.gameObject);

        ActiveArrows.Clear();
    }
}
