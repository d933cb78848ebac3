/*
 * A credit name that floats for 3 seconds and then destroys itself. It starts at a random x,
 * drifts sideways by a fixed random step each frame, and bobs vertically on a sine wave.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatreonName : MonoBehaviour
{
    RectTransform rect;
    float TimePass;
    float Angle;

    void Awake()
    {
        rect = GetComponent<RectTransform>();

        // The int Random.Range excludes 400, so the start x is -650 to 399.
        rect.anchoredPosition = new Vector3(Random.Range(-650, 400), -100, 0);
        Angle = Random.Range(-0.7f, 0.7f);
    }

    void Update()
    {
        TimePass += Time.deltaTime;

        // TimePass/3*3 equals TimePass, so y is -40 + (sin(t) - 0.5)·150, ranging from -265 to 35.
        float sin = (Mathf.Sin(TimePass/3 * 3) - 0.5f) * 150;

        rect.anchoredPosition = new Vector3(rect.anchoredPosition.x + Angle, -40 + sin, 0);

        if (TimePass > 3)
        {
            Destroy(gameObject);
        }
    }

    public void SetName(string _name)
    {
        GetComponent<Text>().text = _name;
    }

}
