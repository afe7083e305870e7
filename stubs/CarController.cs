// Stand-in for Standard Assets' car controller, which this repo doesn't hold: only the steering
// angle that Mudguard reads, set by whoever drives the truck.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
	public class CarController : MonoBehaviour
	{
		public float CurrentSteerAngle { get; set; }
	}
}
