using UnityEngine;

public class LaserController : MonoBehaviour
{
    public Transform LaserBeam; // Visible beam

    // Set the sprite length from the parent tile to the target
    public void SetBeamLength(float _length) { LaserBeam.transform.localScale = new Vector3(_length, 1, 1); }
}
