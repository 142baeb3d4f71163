/*
 * Exposes a ParticleSystem field named backgroundParticleEffect and has no behaviour of its own.
 */
using UnityEngine;

public class UI_CoinScript : MonoBehaviour
{
    public ParticleSystem backgroundParticleEffect;
}
