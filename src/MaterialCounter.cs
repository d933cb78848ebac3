/*
 * Shows "Material: " followed by GameManager.Material, refreshed on each OnUpdateMaterial event
 * between Awake and OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialCounter : MonoBehaviour
{
    Text MaterialText;

    void Awake()
    {
        MaterialText = GetComponent<Text>();
        EventManager.OnUpdateMaterial += UpdateMaterial;
    }

    private void OnDestroy()
    {
        EventManager.OnUpdateMaterial -= UpdateMaterial;
    }

    void UpdateMaterial()
    {
        MaterialText.text = "Material: " + GameManager.Material;
    }
}
