/*
 * Empty network behaviour that declares no members of its own.
 */
using UnityEngine;
using UnityEngine.Networking;
using RTParticleColliders;
using UnityEngine.Events;
using UniRx;

public class WeaponNet : NetworkBehaviour {
}
