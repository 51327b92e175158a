/*
 * On each physics step, sets a light's intensity and color and the scene ambient color from how
 * far the light points down, and turns it slowly while it is lit. At the horizon a sign flip makes
 * the other side count as lit. With DayNightOn false, intensity and ambient are held fixed.
 */
using UnityEngine;

public class SunMoon : MonoBehaviour
{
    public bool DayNightOn = true;

    public Gradient nightdayColor;
    
    Light light;

    float maxIntensity = 0.6f;
    float minIntensity;

    float minPoint = -0.1f;

    float maxAmbient = 1f;
    float minAmbient;

    float minAmbientPoint = -.1f;

    int direction = 1;

    float skySpeed = 0.1f;

    void Start()
    {
        light = gameObject.GetComponent<Light>();
    }

    void FixedUpdate()
    {
        if (DayNightOn == true)
        {
            float tRange = 1 - minPoint;
            // This is the dot product with straight down, clamped to 0..1: pointing straight down
            // gives 1, 60 degrees from down gives 0.5, and level or upward gives 0.
            float dot = Mathf.Clamp01((Vector3.Dot(this.light.transform.forward * direction, Vector3.down)));
            
            
            float Angle = dot;
            
            
            // minIntensity is never assigned, so this works out to 0.6 times Angle; an Angle of
            // 0.5 gives 0.3.
            float lightIntensity = (maxIntensity - minIntensity) * Angle;
            
            
            this.light.intensity = lightIntensity;
            
            
            this.light.color = nightdayColor.Evaluate(Angle);
            
            
            
            RenderSettings.ambientLight = light.color;
            if (Angle > 0)
            {
                
                if (lightIntensity > 0.6f)
                {
                    lightIntensity = 0.6f;
                    
                    direction = 1;
                }
                else
                {
                    // Rotate takes degrees, so the light turns about 0.1 degrees per second of
                    // game time.
                    transform.Rotate(transform.forward * Time.fixedDeltaTime * skySpeed);
                }
                
            }
            else
            {
                // Each time the light crosses the horizon, direction flips: the moon at dusk, the
                // sun again at dawn.
                direction = -direction;
            }



           
        }
        else
        {
            light.intensity = 0.6f;
            RenderSettings.ambientLight = Color.white;
        }
    }

}
