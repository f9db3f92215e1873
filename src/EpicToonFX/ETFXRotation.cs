/*
 * Turns the object every frame by rotateVector degrees per second, scaled by frame time, about its
 * own axes when rotateSpace is Local and about the world axes when it is World.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXRotation : MonoBehaviour
	{
		[Header("Rotate axises by degrees per second")]
		public Vector3 rotateVector = Vector3.zero;
		public enum spaceEnum { Local, World };
		public spaceEnum rotateSpace;

		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if (rotateSpace == spaceEnum.Local)
			{
				transform.Rotate(rotateVector * Time.deltaTime, Space.Self);
			}
			if (rotateSpace == spaceEnum.World)
			{
				transform.Rotate(rotateVector * Time.deltaTime, Space.World);
			}
		}
	}
}
