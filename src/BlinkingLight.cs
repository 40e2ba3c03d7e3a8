using UnityEngine;

public class BlinkingLight : MonoBehaviour
{
	public  float maxIntensity = 8f;
	public float minIntensity;
    public float blinkTime = 1f;
    
    float halfLife;
    Light lightCmp;
    float elapsedTime;
    

    void Start()
    {
        // Half of the cycle ramps up and half ramps down; with blinkTime 1, each half lasts 0.5
        // seconds.
        halfLife = blinkTime / 2;
        lightCmp = GetComponent<Light>();
        lightCmp.intensity = minIntensity;
        
     
    }

    void Update()
    {
        //blinking loop
        //apply light modulation
        elapsedTime += Time.deltaTime;
        if (elapsedTime > blinkTime)
        {
            // Resetting to zero drops any overshoot past blinkTime, so cycles drift slightly
            // rather than staying exact.
            elapsedTime = 0.0f;
        }
        if (elapsedTime < halfLife)
        {
            // Rate is maxIntensity per half cycle, so 8 over 0.5 seconds rises 16 per second,
            // ignoring minIntensity. Either way the intensity stays between min and max.
            lightCmp.intensity = Mathf.Clamp(lightCmp.intensity + (Time.deltaTime * (maxIntensity / halfLife)), minIntensity, maxIntensity);
        }
        else
        {
            lightCmp.intensity = Mathf.Clamp(lightCmp.intensity - (Time.deltaTime * (maxIntensity / halfLife)), minIntensity, maxIntensity);
        }
       
    }

    private void Blik(bool blinkIn)
    {
        
        if (blinkIn)
        {
            lightCmp.intensity = maxIntensity;
        }
        else
        {
            lightCmp.intensity = minIntensity;
        }
    }
}
