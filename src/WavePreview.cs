/*
 * Redraws the wave preview from scratch on each call. Old icons are destroyed, then one icon per
 * piece is spawned under the preview container, or a single empty-wave icon when given null. The
 * list tracks spawned icons so the next call can remove them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WavePreview : MonoBehaviour
{
    //PIECE PREVIEW SETUP
    private List<GameObject> PreviewIcons = new List<GameObject>();
    [SerializeField] public Transform PiecePreview;
    [SerializeField] public GameObject WavePreviewIcon;
    [SerializeField] public Text WavePreviewText;
    [SerializeField] public Sprite EmptyWave;

    //PIECE PREVIEW METHODS
    public void ClearPreview(){ foreach(GameObject _icon in PreviewIcons){ Destroy(_icon); } PreviewIcons.Clear(); }

    /// <summary>
    /// An empty but non-null list shows the "Next:" label with no icons; null shows the empty-wave
    /// sprite and leaves the label text unchanged.
    /// </summary>
    public void PopulateIcons(List<GridObject.PieceType> _pieces)
    {
        //Clear Icons
        ClearPreview();

        //With Pieces
        if(_pieces != null)
        {
            //Set Text
            WavePreviewText.text = "Next:";

            //Spawn Icons
            for(int i = 0; i < _pieces.Count; i++)
            {
                //Create Icon
                GameObject Icon = Instantiate(WavePreviewIcon);
                // Parenting comes before localPosition is set, so the position below is taken
                // relative to the preview container.
                Icon.transform.SetParent(PiecePreview);
                Icon.GetComponent<Image>().sprite = GameAssets.ActiveSprites.ReturnSprite(_pieces[i], true);

                //Position
                Icon.transform.localPosition = new Vector3(75f * ((float)i / _pieces.Count), 0f, 0f);
                // Icons spread across 75 units whatever the count: with 3 pieces they sit at x 0,
                // 25 and 50.
                Icon.transform.localScale = Vector3.one * 0.75f;

                //Store Icon
                PreviewIcons.Add(Icon);
            }
        }

        //With No Pieces
        else
        {
            //Spawn Empty
            GameObject Icon = Instantiate(WavePreviewIcon);
            Icon.transform.SetParent(PiecePreview);
            Icon.GetComponent<Image>().sprite = EmptyWave;

            //Position
            Icon.transform.localPosition = new Vector3(20f, 0f, 0f);
            Icon.transform.localScale = Vector3.one * 0.75f;

            //Store Icon
            PreviewIcons.Add(Icon);
        }
    }
}
