/*
 * Turns the object it sits on by the angles it is given, with pitch limited, and ignores every
 * move while enable is false, which ClearManager sets at clear.
 */
using UnityEngine;

namespace Explorer
{
    public class CameraController : MonoBehaviour
    {

        public bool enable = true;


        void Start()
        {
            enable = true;
        }


        public void AboveMove(float speed)
        {
            // localEulerAngles.x runs from 0 to 360, so -30° reads as 330; upward turns are
            // allowed at or below 35° or at or above 330°, checked before turning, so one step can
            // pass the limit.
            if (enable)
                if (this.transform.localEulerAngles.x >= 330 || this.transform.localEulerAngles.x <= 35)
                {
                    this.transform.Rotate(speed, 0, 0);
                }

        }

        public void UnderMove(float speed)
        {
            // Downward turns use the mirrored window: at or below 30° or at or above 325°.
            if (enable)
                if (this.transform.localEulerAngles.x <= 30 || this.transform.localEulerAngles.x >= 325)
                {
                    this.transform.Rotate(speed, 0, 0);
                }
        }

        public void RightMove(float speed)
        {
            if (enable)
                this.transform.Rotate(0, speed, 0);
        }

        /// <summary>
        /// Same yaw turn as RightMove; only the sign of speed sets the direction.
        /// </summary>
        public void LeftMove(float speed)
        {
            if (enable)
                this.transform.Rotate(0, speed, 0);
        }
    }
}
