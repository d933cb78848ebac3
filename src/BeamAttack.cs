using UnityEngine;

/// <summary>
/// Fades and thins a two point LineRenderer over the given duration, then destroys itself.
/// </summary>
public class BeamAttack : MonoBehaviour
{
    public LineRenderer BeamLine;

    private Color BeamColor;
    private float t, timer;

    // Called on beam creation
    public void SetBeam(Vector3 _startPos, Vector3 _endPos, Color _color, float _speed)
    {
        BeamColor = _color;
        // Duration in seconds; zero makes l infinite or NaN on the first frame.
        timer = _speed;

        BeamLine.SetPositions(new Vector3[2] { _startPos, _endPos });       // Set positions
        BeamLine.startColor = BeamColor;                                    // Set opacity
        BeamLine.endColor = BeamColor;
    }

    // Update is called once per frame
    private void Update()
    {
        t += Time.deltaTime;                                                // Lerp width and opacity toward 0 as beaom is destroyed
        // l runs from 0 to just past 1; at l = 0.5 the width is 0.15 and alpha has dropped by half
        // of 1.
        float l = t / timer;
        BeamLine.startColor = BeamColor - new Color(0f, 0f, 0f, l);
        BeamLine.endColor = BeamColor - new Color(0f, 0f, 0f, l);
        BeamLine.startWidth = 0.3f * (1f - l);
        BeamLine.endWidth = 0.3f * (1f - l);

        // Uses > rather than >=, so one frame with zero width and alpha shows before destruction.
        if (l > 1f) { Destroy(gameObject); }                                // Destroy beam after time has elapsed
    }
}
