/*
 * Builds candidate destination tiles for each piece type by walking Neighbor links from the
 * piece's current tile, then filters them through SanitizeList. Sliding pieces pass direction
 * names from the three lists to GetTilesInLine, while pawns, knights and kings collect fixed
 * neighbour steps. GetValidAttacks narrows a piece's legal moves to enemy-held tiles, and
 * GetKnightArrowNodes returns the bend points for drawing a knight's path.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MoveCalculator
{
    /// <summary>
    /// Names must be among the eight handled by the switch in GetTilesInLine.
    /// </summary>
    public static List<string> BishopDirections = new List<string>() { "NW", "NE", "SW", "SE" };
    public static List<string> RookDirections = new List<string>() { "N", "E", "S", "W" };
    public static List<string> QueenDirections = new List<string>() { "NW", "N", "NE", "E", "SW", "S", "SE", "W" };

    public static List<GridTile> GetValidAttacks(GridObject _obj)
    {
        // Keeps only legal destinations holding a piece of the other colour.
        List<GridTile> validMoves = _obj.LegalMoves(true);
        List<GridTile> temp = new List<GridTile>();

        foreach (GridTile t in validMoves)
        {
            if (t.ChildObj && _obj.IsBlack != t.ChildObj.IsBlack)
            {
                temp.Add(t);
            }
        }

        return temp;
    }

    public static List<GridTile> GetTilesInLine(GridObject _obj, List<string> _dirList, bool _stopAtPiece = true)
    {
        List<GridTile> temp = new List<GridTile>();

        foreach (string s in _dirList)
        {
            // Each direction starts again from the piece's own tile.
            GridTile tempGridTile = _obj.ParentTile;

            while (true)
            {
                switch (s)
                {
                    case ("NW"):
                        tempGridTile = tempGridTile.Neighbors.NW;
                        break;
                    case ("N"):
                        tempGridTile = tempGridTile.Neighbors.N;
                        break;
                    case ("NE"):
                        tempGridTile = tempGridTile.Neighbors.NE;
                        break;
                    case ("W"):
                        tempGridTile = tempGridTile.Neighbors.W;
                        break;
                    case ("E"):
                        tempGridTile = tempGridTile.Neighbors.E;
                        break;
                    case ("SW"):
                        tempGridTile = tempGridTile.Neighbors.SW;
                        break;
                    case ("S"):
                        tempGridTile = tempGridTile.Neighbors.S;
                        break;
                    case ("SE"):
                        tempGridTile = tempGridTile.Neighbors.SE;
                        break;
                }

                // A missing or blocked tile ends the ray; a locked tile does not stop it here but
                // is removed by SanitizeList.
                if (tempGridTile == null || tempGridTile.Blocked)
                {
                    break;
                }
                // With stopping on, the ray ends at the first piece and includes it only if it is
                // an enemy, e.g. a rook with an enemy three tiles north gets those three tiles.
                // With stopping off it passes through pieces, and SanitizeList drops friendly-held
                // tiles.
                if (tempGridTile.ChildObj && _stopAtPiece)
                {
                    if (tempGridTile.ChildObj.IsBlack == _obj.IsBlack)
                    {
                        break;
                    }
                    temp.Add(tempGridTile);
                    break;
                }
                temp.Add(tempGridTile);
            }
        }

        return SanitizeList(_obj, temp);
    }

    public static List<GridTile> GetPawnMoves(GridObject _obj)
    {
        List<GridTile> temp = new List<GridTile>();

        // Black pawns advance south, white pawns north.
        if (_obj.IsBlack)
        {
            if (_obj.ParentTile.Neighbors.S != null && _obj.ParentTile.Neighbors.S.Locked == false &&
                _obj.ParentTile.Neighbors.S.Blocked == false && _obj.ParentTile.Neighbors.S.ChildObj == null)
            {
                temp.Add(_obj.ParentTile.Neighbors.S);
            }
            // temp.Count > 0 here means the one-step tile was added, so an unmoved pawn's two-step
            // applies only when the first step is open and the tile two ahead is unlocked and
            // empty.
            if (_obj.HasMoved == false && temp.Count > 0 && _obj.ParentTile.Neighbors.S.Neighbors.S.Locked == false && _obj.ParentTile.Neighbors.S.Neighbors.S.ChildObj == null)
            {
                temp.Add(_obj.ParentTile.Neighbors.S.Neighbors.S);
            }
            else
            {
                // When the forward tile is missing, locked or blocked, the pawn may step sideways
                // into an empty east or west tile; a forward tile held by a piece does not allow
                // this.
                if (_obj.ParentTile.Neighbors.S == null || _obj.ParentTile.Neighbors.S.Locked == true || _obj.ParentTile.Neighbors.S.Blocked == true)
                {
                    if (_obj.ParentTile.Neighbors.W && _obj.ParentTile.Neighbors.W.ChildObj == null)
                    {
                        temp.Add(_obj.ParentTile.Neighbors.W);
                    }
                    if (_obj.ParentTile.Neighbors.E && _obj.ParentTile.Neighbors.E.ChildObj == null)
                    {
                        temp.Add(_obj.ParentTile.Neighbors.E);
                    }
                }
            }
            // Diagonal forward tiles are added only when they hold a piece of the other colour.
            if (_obj.ParentTile.Neighbors.SW && _obj.ParentTile.Neighbors.SW.ChildObj)
            {
                if (_obj.IsBlack != _obj.ParentTile.Neighbors.SW.ChildObj.IsBlack)
                {
                    temp.Add(_obj.ParentTile.Neighbors.SW);
                }
            }
            if (_obj.ParentTile.Neighbors.SE && _obj.ParentTile.Neighbors.SE.ChildObj)
            {
                if (_obj.IsBlack != _obj.ParentTile.Neighbors.SE.ChildObj.IsBlack)
                {
                    temp.Add(_obj.ParentTile.Neighbors.SE);
                }
            }
        }
        else
        {
            if (_obj.ParentTile.Neighbors.N != null && _obj.ParentTile.Neighbors.N.Locked == false &&
                _obj.ParentTile.Neighbors.N.Blocked == false && _obj.ParentTile.Neighbors.N.ChildObj == null)
            {
                temp.Add(_obj.ParentTile.Neighbors.N);
            }
            if (_obj.HasMoved == false && temp.Count > 0 && _obj.ParentTile.Neighbors.N.Neighbors.N.Locked == false && _obj.ParentTile.Neighbors.N.Neighbors.N.ChildObj == null)
            {
                temp.Add(_obj.ParentTile.Neighbors.N.Neighbors.N);
            }
            else
            {
                if (_obj.ParentTile.Neighbors.N == null || _obj.ParentTile.Neighbors.N.Locked == true || _obj.ParentTile.Neighbors.N.Blocked == true)
                {
                    if (_obj.ParentTile.Neighbors.W && _obj.ParentTile.Neighbors.W.ChildObj == null)
                    {
                        temp.Add(_obj.ParentTile.Neighbors.W);
                    }
                    if (_obj.ParentTile.Neighbors.E && _obj.ParentTile.Neighbors.E.ChildObj == null)
                    {
                        temp.Add(_obj.ParentTile.Neighbors.E);
                    }
                }
            }

            if (_obj.ParentTile.Neighbors.NW && _obj.ParentTile.Neighbors.NW.ChildObj)
            {
                if (_obj.IsBlack != _obj.ParentTile.Neighbors.NW.ChildObj.IsBlack)
                {
                    temp.Add(_obj.ParentTile.Neighbors.NW);
                }
            }
            if (_obj.ParentTile.Neighbors.NE && _obj.ParentTile.Neighbors.NE.ChildObj)
            {
                if (_obj.IsBlack != _obj.ParentTile.Neighbors.NE.ChildObj.IsBlack)
                {
                    temp.Add(_obj.ParentTile.Neighbors.NE);
                }
            }
        }

        return SanitizeList(_obj, temp);
    }

    public static List<GridTile> GetKnightMoves(GridObject _obj)
    {
        List<GridTile> temp = new List<GridTile>();

        // Each diagonal neighbour leads to the two knight squares beyond it: NW then N is one west
        // and two north, NW then W is two west and one north; null results are dropped by
        // SanitizeList.
        if (_obj.ParentTile.Neighbors.NW)
        {
            temp.Add(_obj.ParentTile.Neighbors.NW.Neighbors.N);
            temp.Add(_obj.ParentTile.Neighbors.NW.Neighbors.W);
        }
        if (_obj.ParentTile.Neighbors.NE)
        {
            temp.Add(_obj.ParentTile.Neighbors.NE.Neighbors.N);
            temp.Add(_obj.ParentTile.Neighbors.NE.Neighbors.E);
        }
        if (_obj.ParentTile.Neighbors.SW)
        {
            temp.Add(_obj.ParentTile.Neighbors.SW.Neighbors.S);
            temp.Add(_obj.ParentTile.Neighbors.SW.Neighbors.W);
        }
        if (_obj.ParentTile.Neighbors.SE)
        {
            temp.Add(_obj.ParentTile.Neighbors.SE.Neighbors.S);
            temp.Add(_obj.ParentTile.Neighbors.SE.Neighbors.E);
        }

        return SanitizeList(_obj, temp);
    }

    public static List<GridTile> GetKnightArrowNodes(GridTile _start, GridTile _end)
    {
        List<GridTile> temp = new List<GridTile>() { _start };
        // The result is start, the corner two steps along the longer axis, and end; a delta of (1,
        // 2) matches y == 2 and adds the tile two north of start before end.
        Vector2Int DirectionHold = _end.GridPos - _start.GridPos;

        if (DirectionHold.x == 2)
            temp.Add(_start.Neighbors.E.Neighbors.E);
        if (DirectionHold.x == -2)
            temp.Add(_start.Neighbors.W.Neighbors.W);

        if (DirectionHold.y == 2)
            temp.Add(_start.Neighbors.N.Neighbors.N);
        if (DirectionHold.y == -2)
            temp.Add(_start.Neighbors.S.Neighbors.S);

        temp.Add(_end);

        return temp;
    }

    public static List<GridTile> GetKingMoves(GridObject _obj)
    {
        List<GridTile> temp = new List<GridTile>();

        // All eight neighbours; missing ones are null and are removed by SanitizeList.
        temp.Add(_obj.ParentTile.Neighbors.NW);
        temp.Add(_obj.ParentTile.Neighbors.N);
        temp.Add(_obj.ParentTile.Neighbors.NE);
        temp.Add(_obj.ParentTile.Neighbors.E);
        temp.Add(_obj.ParentTile.Neighbors.SE);
        temp.Add(_obj.ParentTile.Neighbors.S);
        temp.Add(_obj.ParentTile.Neighbors.SW);
        temp.Add(_obj.ParentTile.Neighbors.W);

        return SanitizeList(_obj, temp);
    }

    /// <summary>
    /// Keeps tiles that exist, are open, are unlocked and are empty or enemy-held. Pieces other than
    /// pawns also require a tile beyond in their forward direction, so only a pawn reaches the far row.
    /// </summary>
    public static List<GridTile> SanitizeList(GridObject _obj, List<GridTile> _tiles)
    {
        List<GridTile> temp = new List<GridTile>();

        foreach (GridTile t in _tiles)
        {
            // Friendly-held tiles are dropped; empty and enemy-held ones pass.
            if (t != null && t.Blocked == false && t.Locked == false)
            {
                if (t.ChildObj == false || t.ChildObj.IsBlack != _obj.IsBlack)
                {
                    if (_obj.Piece == GridObject.PieceType.Pawn)
                    {
                        temp.Add(t);
                    }
                    else
                    {
                        // Colour makes the two checks exclusive, so a tile is added at most once.
                        if (t != null && _obj.IsBlack && t.Neighbors.S != null)
                        {
                            temp.Add(t);
                        }
                        if (t != null && _obj.IsBlack == false && t.Neighbors.N != null)
                        {
                            temp.Add(t);
                        }
                    }
                }
            }
        }

        return temp;
    }
}
