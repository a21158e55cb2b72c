/*
 * An empty marker component, limited to one per object, that requires a ParticleSystem.
 */
using UnityEngine;

namespace ShapeFX
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(ParticleSystem))]
    public class ShFX_Variants : MonoBehaviour
    {
    }
}
