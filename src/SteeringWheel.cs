using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen wheel that turns the gun. A finger dragged along the wheel's axis turns it by
/// sensitivity/10 degrees per pixel, within minAngle..maxAngle.
/// </summary>
public class SteeringWheel : MonoBehaviour
{
    [SerializeField] bool vertical;
    [SerializeField] float minAngle = -45f;
    [SerializeField] float maxAngle = 45f;
    [SerializeField] Image wheelImage;

    public bool activeSetting;

    float angle;
    float sensitivity = 1.2f;

    public float GetAngle()
    {
        return angle;
    }

    public void UpdateSettings(float sens)
    {
        sensitivity = sens;
    }

    /// <summary>
    /// Landscape (close) shows the wheel smaller.
    /// </summary>
    public void UpdateWheel(bool close)
    {
        transform.localScale = Vector3.one * (close ? 0.8f : 1f);
    }

    void Update()
    {
        wheelImage.enabled = activeSetting;
        if (Input.touchCount > 0)
        {
            Vector2 d = Input.GetTouch(0).deltaPosition;
            angle = Mathf.Clamp(angle + (vertical ? d.y : d.x) * sensitivity / 10f, minAngle, maxAngle);
        }
    }
}
