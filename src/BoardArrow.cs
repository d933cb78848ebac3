/*
 * Draws a move arrow along a path of grid tiles with a LineRenderer. The line has one point per
 * tile center, except the last point, which is pulled half a unit back toward the previous tile.
 * An arrowhead is placed at that point and turned to one of eight 45-degree headings.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardArrow : MonoBehaviour
{
    private LineRenderer BoardLine;
    public Transform Arrowhead;
    
    private void Awake ()
    {
        BoardLine = GetComponent<LineRenderer>();
    }

    public void DrawLine(List<GridTile> _tile)
    {
        // Needs at least two tiles, since the second-to-last tile is read below.
        BoardLine.positionCount = _tile.Count;

        // Half-unit vector from the last tile back toward the one before it; e.g. a last step
        // going right gives (-0.5, 0, 0). It points against travel, and the heading is chosen from
        // the signs of x and y alone, so a step of two right and one up still gets a diagonal.
        Vector3 DirectionFinal = (_tile[_tile.Count - 2].transform.position - _tile[_tile.Count - 1].transform.position).normalized / 2f;

        // Every point but the last sits on its tile center.
        for(int i = 0; i < _tile.Count; i ++)
        {
            if(i != _tile.Count - 1)
                BoardLine.SetPosition(i, _tile[i].transform.position);
            else
                BoardLine.SetPosition(i, _tile[i].transform.position + DirectionFinal);
        }

        //set the arrow rotation depending on the last two tiles. meh
        Arrowhead.localPosition = _tile[_tile.Count - 1].transform.position + DirectionFinal;

        //Up
        if(DirectionFinal.x ==  0f && DirectionFinal.y <  0f)
            Arrowhead.rotation = Quaternion.Euler(0f, 0f,   0f);

        //Right Up
        if(DirectionFinal.x >  0f && DirectionFinal.y <  0f)
            Arrowhead.rotation = Quaternion.Euler(0f, 0f,  45f);

        //Right
        if(DirectionFinal.x >  0f && DirectionFinal.y == 0f)
            Arrowhead.rotation = Quaternion.Euler(0f, 0f,  90f);

        //Right Down
        if(DirectionFinal.x >  0f && DirectionFinal.y  > 0f)
            Arrowhead.rotation = Quaternion.Euler(0f, 0f, 135f);

        //Down
        if(DirectionFinal.x ==  0f && DirectionFinal.y >  0f)
            Arrowhead.rotation = Quaternion.Euler(0f, 0f, 180f);

        //Down Left
        if(DirectionFinal.x <  0f && DirectionFinal.y >  0f)
            Arrowhead.rotation = Quaternion.Euler(0f, 0f, 225f);

        //Left
        if(DirectionFinal.x <  0f && DirectionFinal.y == 0f)
            Arrowhead.rotation = Quaternion.Euler(0f, 0f, 270f);

        //Left Up
        if(DirectionFinal.x <  0f && DirectionFinal.y <  0f)
            Arrowhead.rotation = Quaternion.Euler(0f, 0f, 315f);
    }
}
