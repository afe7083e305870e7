using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class Mudguard : MonoBehaviour
    {
        public CarController carController; // Reference to actual car controller.

        private Quaternion m_OriginalRotation; // Initial rotation of mudguard.


        private void Start()
        {
            m_OriginalRotation = transform.localRotation;
        }


        private void Update()
        {
            // Rotate on Y axis in relation to steer angle of the vehicle.
            transform.localRotation = m_OriginalRotation * Quaternion.Euler(0f, carController.CurrentSteerAngle, 0f);
        }
    }
}
