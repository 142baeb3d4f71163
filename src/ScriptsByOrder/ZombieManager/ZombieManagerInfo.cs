/*
 * Component that holds an array of animator controllers set in the Inspector.
 */
using UnityEngine;

public class ZombieManagerInfo : MonoBehaviour
{
	public RuntimeAnimatorController[] animatorControllerArray;
}
