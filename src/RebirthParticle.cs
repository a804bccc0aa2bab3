/*
 * Self-destroying particle effect that can recolour its systems while keeping each one's own start
 * alpha.
 */
using UnityEngine;

public class RebirthParticle : MonoBehaviour {

    public ParticleSystem[] m_Particle;

    void Start()
    {
        // The whole effect lives as long as the first system's duration.
        Destroy(gameObject, m_Particle[0].main.duration);
    }

    public void SetColor(Color color) 
    {
        for (int i = 0; i < m_Particle.Length; i++)
        {
            Color newColor = color;
            newColor.a = m_Particle[i].main.startColor.color.a;

            var tmpParticleMain = m_Particle[i].main;
            tmpParticleMain.startColor = newColor;
        }
    }
}
