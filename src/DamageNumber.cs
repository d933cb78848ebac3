using UnityEngine;

public class DamageNumber : MonoBehaviour
{
    public TextMesh TextNum;

    // Start color and color to lerp towards for fading effects
    private Color StartColor;
    private Color EndColor;

    private float t;

    public void SetText(int _text)
    {
        // Zero counts as damage and shows red.
        if (_text >= 0) { StartColor = Color.red; EndColor = new Color(1f, 0f, 0f, 0f); }
        else { _text *= -1; StartColor = Color.green; EndColor = new Color(0f, 1f, 0f, 0f); }

        TextNum.text = _text.ToString();                                            // Display number as positive on screen, color is the /a clear indicator of damage type
    }

    public void Update()
    {
        t += Time.deltaTime;                                                        // Increment timer
        // Fades over 0.75 s, the same span used for destruction below.
        TextNum.color = Color.Lerp(StartColor, EndColor, t / 0.75f);                // Lerp to clear for fading
        transform.localPosition += Vector3.up * 0.01f;                              // Slowly increase the height of the text after spawning it on the tile so it isn't stuck behind pieces
        if (t > 0.75f) { Destroy(gameObject); }                                     // Cleanup after some time
    }
}
