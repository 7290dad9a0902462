/*
 * Plays the particle system of a hit lane; lanes 1 to 4 map to array slots 0 to 3.
 */
using UnityEngine;

public class ParticleHandler : MonoBehaviour
{
    [SerializeField] ParticleSystem[] particles = new ParticleSystem[4];

    public void OnNoteHit(int currentNote)
    {
        ShowParticle(particles[currentNote-1]);
    }

    private void ShowParticle(ParticleSystem currentParticle)
    {
        currentParticle.Play();
    }
}
