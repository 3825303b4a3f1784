/*
 * Drives two global shader vectors. Start publishes Wind to both. Each Update then sets
 * _Wind_VertexColor to Wind scaled by a sine of real time at WindFrequency, with w left unscaled.
 * It sets _Wind_Simple to a circle of radius WaveAmplitude in x and z, because the z sine runs a
 * quarter period ahead of the x sine.
 */
using UnityEngine;
public class VegetationWind : MonoBehaviour
{
    public Vector4 Wind = new Vector4(0.85f, 0.075f, 0.4f, 0.5f);
    public float WindFrequency = 0.75f;
    float WaveFrequency = 4.0f;
    float WaveAmplitude = 0.1f;
    void Start()
    {
        Shader.SetGlobalVector("_Wind_VertexColor", Wind);
        Shader.SetGlobalVector("_Wind_Simple", Wind);
    }

    void Update()
    {
        Vector4 outVegWind = Wind * Mathf.Sin(Time.realtimeSinceStartup * WindFrequency);
        outVegWind.w = Wind.w;
        Vector4 outSimpleWind = Vector4.zero;

        float waveNormalizedTime = Time.realtimeSinceStartup * WaveFrequency;
        outSimpleWind.x += Mathf.Sin(waveNormalizedTime) * WaveAmplitude;
        outSimpleWind.y = 0.0f;
        outSimpleWind.z += Mathf.Sin(waveNormalizedTime + Mathf.PI * 0.5f) * WaveAmplitude;
        outSimpleWind.w = 0;
        Shader.SetGlobalVector("_Wind_VertexColor", outVegWind);
        Shader.SetGlobalVector("_Wind_Simple", outSimpleWind);
    }
}
