/*
 * Extension methods that let a GameObject call PoolingSystem's static destroy, particle and sound
 * helpers on itself, e.g. obj.PlaySound().
 */
using UnityEngine;

public static class PoolingSystemExtensions
{
    public static void DestroyAPS(this GameObject myobject)
    {
        PoolingSystem.DestroyAPS(myobject);
    }

    public static void PlayEffect(this GameObject particleEffect, int particlesAmount)
    {
        PoolingSystem.PlayEffect(particleEffect, particlesAmount);
    }

    public static void PlaySound(this GameObject soundSource)
    {
        PoolingSystem.PlaySound(soundSource);
    }
}
