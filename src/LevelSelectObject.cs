/*
 * A single level card that keeps its level code and swaps its star image to match a progress
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectObject : MonoBehaviour
{
    public Image PreviewImage;
    public Image StarDisplay;
    public Sprite Stars0;
    public Sprite Stars1;
    public Sprite Stars2;
    public Sprite Stars3;
    public Sprite Stars4;

    public string LevelData { get; private set; }

    public void SetLevelData(string _data)
    {
        LevelData = _data;
    }

    public void SetStars(int _i)
    {
        // Values 0 to 4 pick a star sprite. Any other value keeps the current sprite.
        switch (_i)
        {
            case 0:
                StarDisplay.sprite = Stars0;
                break;
            case 1:
                StarDisplay.sprite = Stars1;
                break;
            case 2:
                StarDisplay.sprite = Stars2;
                break;
            case 3:
                StarDisplay.sprite = Stars3;
                break;
            case 4:
                StarDisplay.sprite = Stars4;
                break;
        }
    }
}
