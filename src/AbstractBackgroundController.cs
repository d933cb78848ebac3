/*
 * Drives a background shader material from component settings. Awake takes this renderer's own
 * material instance, and Start pushes every setting to it once. The public setters only raise a
 * dirty flag, so Update re-uploads all properties on the next frame, however many setters ran.
 * When DynamicTime is on, Update also advances a scaled clock and sends it every frame.
 */
using UnityEngine;

public class AbstractBackgroundController : MonoBehaviour
{
    private Material Material;

    public Texture2D SourceSprite;
    public Vector2 SpriteTiling;
    public Color BackColor;
    public Color FrontColor;

    public float LineHeight = 4f;
    public float TimeScale = 1f;
    public float WobbleFrequency = 4f;
    public float WobbleAmplitude = 0.1f;
    public bool DynamicTime;
    /// <summary>
    /// Accumulated shader time. It grows only while DynamicTime is true, by frame time times
    /// TimeScale, e.g. 0.5 after one second at TimeScale 0.5.
    /// </summary>
    private float TimeMark;

    /// <summary>
    /// Set by the setters and cleared by UpdateMaterial. Fields changed directly, without a setter,
    /// reach the material only at the next dirty upload.
    /// </summary>
    private bool SettingsDirty;

    private void Awake()
    {
        Material = GetComponent<MeshRenderer>().material;
    }

    private void OnDestroy()
    {
        // The material instance made in Awake belongs to this background alone.
        Destroy(Material);
    }

    private void Start ()
    {
        UpdateMaterial();
    }
	
    private void Update()
    {
        if (DynamicTime)
        {
            TimeMark += Time.deltaTime * TimeScale;
            Material.SetFloat("_TimeMark", TimeMark);
        }

        if (SettingsDirty)
            UpdateMaterial();
    }

    public void SetTexture(Texture2D _texture)
    {
        SourceSprite = _texture;
        SettingsDirty = true;
    }

    public void SetTimeScale(float _timeScale)
    {
        TimeScale = _timeScale;
        SettingsDirty = true;
    }

    public void SetWobbleFrequency(float _wobbleFreq)
    {
        WobbleFrequency = _wobbleFreq;
        SettingsDirty = true;
    }

    private void UpdateMaterial()
    {
        // Cleared first, so one upload covers every setter call made since the last one.
        SettingsDirty = false;

        Material.SetTexture("_MainTexture", SourceSprite);
        Material.SetTextureScale("_MainTexture", SpriteTiling);
        Material.SetColor("_BackColor", BackColor);
        Material.SetColor("_FrontColor", FrontColor);
        Material.SetFloat("_LineHeight", LineHeight);
        Material.SetFloat("_TimeScale", TimeScale);
        Material.SetFloat("_WobbleFrequency", WobbleFrequency);
        Material.SetFloat("_WobbleAmplitude", WobbleAmplitude);
        Material.SetInt("_DynamicTime", (DynamicTime ? 1 : 0));
        Material.SetFloat("_TimeMark", TimeMark);
    }
}
