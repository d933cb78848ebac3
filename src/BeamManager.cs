using UnityEngine;

public class BeamManager : MonoBehaviour
{
    // Create a two point laser starting at one tile and beaming to another
    public static void CreateBeamAttack(GridTile _startTile, GridTile _endTile, Color _color, float _speed)
    {
        BeamAttack obj = Instantiate(GameAssets.Ini.BeamAttack);            // Spawn gameobject
        // Parenting to the start tile makes the beam follow that tile and be destroyed with it.
        obj.transform.parent = _startTile.transform;                        // Set artificial grid position and parent
        obj.transform.localPosition = Vector3.back * 4f;
        // Points are world positions, so the line stays fixed even though the object is parented.
        obj.SetBeam(_startTile.transform.position, _endTile.transform.position, _color, _speed);    // Setup beam points and behavior
    }
}
