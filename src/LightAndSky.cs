/*
 * Serializable bundle pairing a named light with skybox material, fog and ambient colours.
 */
using UnityEngine;

[System.Serializable]
public class LightAndSky
{
    public string m_Name;
    public Light m_Light;
    public Material m_Skybox;
    public Color m_FogColor;
    public Color m_AmbientLight;
}
