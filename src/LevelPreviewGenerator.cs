using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Renders one 300x300 thumbnail per level with data in LevelSelectList, one level per loop pass,
/// and stores them in LevelSprites in list order.
/// </summary>
public class LevelPreviewGenerator : MonoBehaviour
{
    public Camera PreviewCamera;
    /// <summary>
    /// TakePicture fills these lists, but PopulateThumbnails never reads them.
    /// </summary>
    List<string> TargetLevelData = new List<string>();
    List<Image> TargetImages = new List<Image>();
    /// <summary>
    /// Static, so the sprites outlive this object; LevelSelectController reads them by index.
    /// </summary>
    public static List<Sprite> LevelSprites = new List<Sprite>();
    public GridManagerPreview PreviewGrid;
    WaitForEndOfFrame frameEnd = new WaitForEndOfFrame();

    void Start()
    {
        StartCoroutine(PopulateThumbnails());
    }

    public void TakePicture(string _leveldata, Image _image)
    {
        TargetLevelData.Add(_leveldata);
        TargetImages.Add(_image);
    }

    public IEnumerator PopulateThumbnails()
    {
        for (int i = 0; i < LevelSelectList.Ini.LevelList.Count; i++)
        {
            // Entries with empty data get no thumbnail, as the level select skips them too.
            if (LevelSelectList.Ini.LevelList[i].LevelData == "")
                continue;

            // Each level waits a physics step before its grid is built, then the end of the frame
            // before the render, so the preview grid is in place when the camera draws.
            yield return new WaitForFixedUpdate();

            PreviewGrid.GenerateGrid(LevelSelectList.Ini.LevelList[i].LevelData);

            yield return frameEnd;

            // The active render texture is saved and put back afterwards, because ReadPixels reads
            // from whatever target is active.
            RenderTexture _currentRT = RenderTexture.active;
            RenderTexture.active = PreviewCamera.targetTexture;

            PreviewCamera.Render();

            Vector2Int _rectDimensions = new Vector2Int(300, 300);
            Texture2D _image = new Texture2D(_rectDimensions.x, _rectDimensions.y);
            _image.ReadPixels(new Rect(0, 0, _rectDimensions.x, _rectDimensions.y), 0, 0);
            _image.Apply();

            Sprite _newSprite = Sprite.Create(_image, new Rect(0, 0, _rectDimensions.x, _rectDimensions.y), new Vector2(0.5f, 0.5f), 100f);

            RenderTexture.active = _currentRT;

            LevelSprites.Add(_newSprite);

            PreviewGrid.ClearGrid();
        }
    }
}
