/*
 * Spins the object about its Y axis at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1f, 100f)]
		public float speed = 5;

		void Update()
		{
			transform.Rotate(0f, speed * Time.deltaTime, 0f);
		}
	}
}
