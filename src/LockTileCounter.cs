/*
 * Shows a row of pips for a lock tile, centred on this object, with a background stretched to fit
 * the row. UpdatePips marks the first n pips as locked, and ClearPips destroys the row.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockTileCounter : MonoBehaviour
{
    public bool IsBlack;
    public LockTilePip TilePipTemplate;
    public Transform Background;
    List<LockTilePip> LockPips = new List<LockTilePip>();

    public void SetIsBlack(bool _isBlack)
    {
        IsBlack = _isBlack;
    }

    public void GeneratePips(int _amount)
    {
        for (int i = 0; i < _amount; i++)
        {
            LockTilePip _pip = Instantiate(TilePipTemplate);
            _pip.transform.parent = transform;
            // Pips are centred 0.3 apart, so 3 pips sit at x -0.3, 0 and 0.3. A z of -1 puts them
            // in front of the background.
            _pip.transform.localPosition = new Vector3((i + 0.5f - _amount / 2f) * 0.3f, 0, -1);
            _pip.SetSprite(IsBlack, false);

            LockPips.Add(_pip);

        }

        // The background width is 0.3 per pip plus 0.1, so 3 pips give a width of 1.0.
        Background.localScale = new Vector3(_amount * 0.3f + 0.1f, 0.4f, 1f);
    }

    public void UpdatePips(int _amount)
    {
        for (int i = 0; i < LockPips.Count; i++)
        {
            // The first _amount pips show locked. Any _amount at or above the count locks them
            // all.
            LockPips[i].SetSprite(IsBlack, i < _amount);
        }

    }

    public void ClearPips()
    {
        foreach (LockTilePip _pip in LockPips)
        {
            Destroy(_pip.gameObject);
        }
        LockPips.Clear();
    }
}
