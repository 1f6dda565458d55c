/*
 * An empty MonoBehaviour with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LivingEntity : MonoBehaviour
{

}
