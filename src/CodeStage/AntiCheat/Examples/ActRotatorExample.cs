using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
	// HACK: hiding helper components from Add Component menu
	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1, 100)] 
		public float speed = 5f;

		private void Update()
		{
			// Scaling by deltaTime makes speed degrees per second around Y, whatever the frame
			// rate.
			transform.Rotate(0, speed * Time.deltaTime, 0);
		}
	}
}
