/*
 * Base for pooled objects; each subclass defines Kill, its release step.
 */
using UnityEngine;

public abstract class PoolObject : MonoBehaviour
{
    public abstract void Kill();
}
