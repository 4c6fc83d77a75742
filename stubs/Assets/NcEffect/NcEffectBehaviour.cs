/*
 * Stands in for NcEffectBehaviour, the base class of the effect-kit scripts; the game's subclass
 * uses nothing of it.
 */
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
}
