using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Camera rig that trails the target from behind and above, easing its yaw and height toward
    /// the target's each physics step.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10.0f;
        public float height = 5.0f;
        /// <summary>
        /// Lerp factor per second, clamped to 1 per step; the default of zero keeps the camera's
        /// yaw from ever following.
        /// </summary>
        public float rotationDamping;
        /// <summary>
        /// Same for height; zero leaves the camera at its starting height.
        /// </summary>
        public float heightDamping;

        private void Start()
        {
        }

        private void FixedUpdate()
        {
            // With no target assigned the camera stays where it is.
            if (!target)
                return;
            var wantedRotationAngle = target.eulerAngles.y;
            var wantedHeight = target.position.y + height;

            var currentRotationAngle = transform.eulerAngles.y;
            var currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // E.g. yaw 0 and distance 10 puts the camera 10 units down world -z from the target;
            // the y part is replaced on the next line.
            transform.position -= currentRotation*Vector3.forward*distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x,currentHeight, transform.position.z);

            // Always look at the target
            transform.LookAt(target);
        }
    }
}
