/*
 * Turns the accelerometer into two tilt angles relative to the pose held when tracking began, plus
 * the raw z reading. Each is smoothed as a moving average over the last 15 frames. Setting IsPlay
 * to true clears the sample lists and records the current acceleration as the reference. While
 * IsPlay stays true, Update samples every frame and refreshes the public average fields. The y
 * reading is remapped using z so that, for readings within ±1 g, tilting past the turning point
 * keeps moving along a range of about -2 to 2 instead of folding back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class AccelerometerInput : MonoBehaviour
    {
        private List<float> RotXList = new List<float>();
        private List<float> RotYList = new List<float>();
        private List<float> RotZList = new List<float>();

        public float AveregeRotX;
        public float AveregeRotY;
        public float AveregeZ;

        private const int avCount = 15;

        private bool isPlay;

        private Vector3 StartAccelerometerPosition;

        /// <summary>
        /// Only a change from false to true resets the buffers and the reference. Setting the same
        /// value does nothing, and turning it off keeps the old samples.
        /// </summary>
        public bool IsPlay
        {
            get { return isPlay; }
            set
            {
                if (isPlay == value)
                {
                    return;
                }

                isPlay = value;

                if (!value)
                {
                    return;
                }

                RotXList = new List<float>();
                RotYList = new List<float>();
                RotZList = new List<float>();

                InitStartValue();
            }
        }

        /// <summary>
        /// The reference is read only while tracking is on; calling this again re-zeroes the tilt
        /// without clearing the averages.
        /// </summary>
        public void InitStartValue()
        {
            if (IsPlay)
            {
                StartAccelerometerPosition = Input.acceleration;
            }
        }
        
        // Use this for initialization
        void Start()
        {
            IsPlay = false;
        }

        /// <summary>
        /// Scales y by 1/1.1 and, when z is positive, reflects it outward. For example, y 0.55
        /// gives 0.5 with z ≤ 0 but 1.5 with z &gt; 0, and y -0.55 with z &gt; 0 gives -1.5. A y of
        /// exactly 0 stays 0.
        /// </summary>
        private float getAccelYValueByZ(float value, float zValue)
        {
            float resValue = value / 1.1f;
            if (zValue > 0)
            {
                if (value < 0)
                {
                    resValue = -1f - (1f + resValue);
                }

                if (value > 0)
                {
                    resValue = 1f + (1f - resValue);
                }
            }

            return resValue;
        }

        private float startAccelerometerPositionY
        {
            get
            {
                return getAccelYValueByZ(StartAccelerometerPosition.y, StartAccelerometerPosition.z);
            }
        }

        public string debugYStr = string.Empty;
        public string debugXStr = string.Empty;

        private float GetAccelerometerRotX()
        {
            Vector3 acceleration = Input.acceleration;

            accelX = acceleration.x;
            accelY = acceleration.y;
            accelZ = acceleration.z;

            float yValue = getAccelYValueByZ(acceleration.y, acceleration.z);
            float startYValue = startAccelerometerPositionY;

            float difference = (startYValue - yValue);
            float shiftedDifference = -difference;

            // The remapped y spans about -2 to 2, so differences beyond ±2 are wrapped by 4 to
            // take the shorter way round. For example, a difference of -3 gives a shifted value of
            // -1 instead of 3.
            if (difference < -2f)
            {
                shiftedDifference = -(4f + difference);
            }

            if (difference > 2f)
            {
                shiftedDifference = 4f - difference;
            }

            debugYStr = string.Format("acY={0}; acZ={1}; Y={2}; stY={3}; diff={4}; shiftedDiff={5}", acceleration.y, acceleration.z, yValue, startYValue, difference, shiftedDifference);

            // The value is clamped to ±0.75, then doubled and multiplied by 60, so the angle lies
            // in -90 to 90; a shifted value of 0.3 becomes 36.
            float limitedRotation = shiftedDifference > 0.75f ? 0.75f : shiftedDifference < -0.75f ? -0.75f : shiftedDifference;

            limitedRotation = limitedRotation * 2f; // множитель введеь для расширения диапазона
            float yRotationResult = limitedRotation * 60f;

            return yRotationResult;
        }

        private float GetAccelerometerRotY()
        {
            Vector3 acceleration = Input.acceleration;
            float xValue = acceleration.x;

            // The x offset from the reference keeps its sign when z is negative and is negated
            // otherwise. An offset of 0.5 with negative z ends up as -60 after clamping and
            // scaling.
            xValue = acceleration.z < 0 ? xValue - StartAccelerometerPosition.x : -(xValue - StartAccelerometerPosition.x);

            float limitedRotation = xValue > 0.75f ? 0.75f : xValue < -0.75f ? -0.75f : xValue;

            limitedRotation = limitedRotation * 2f; // множитель введеь для расширения диапазона
            float xRotationResult = -limitedRotation * 60f;
            return xRotationResult;
        }

        public float accelX, accelY, accelZ;

        private float GetAccelerometerZ()
        {
            Vector3 acceleration = Input.acceleration;

            return acceleration.z;
        }

        // Update is called once per frame
        void Update()
        {
            if (!IsPlay)
            {
                return;
            }

            RotXList.Add(GetAccelerometerRotX());
            // Drops the oldest sample once the window exceeds avCount, so each average covers at
            // most 15 frames and fewer right after a reset. The list is never empty at the
            // division, since a sample was just added.
            if (RotXList.Count > avCount)
            {
                RotXList.Remove(RotXList[0]);
            }
            AveregeRotX = RotXList.Sum(obj => obj) / RotXList.Count;


            RotYList.Add(GetAccelerometerRotY());
            if (RotYList.Count > avCount)
            {
                RotYList.Remove(RotYList[0]);
            }
            AveregeRotY = RotYList.Sum(obj => obj) / RotYList.Count;

            RotZList.Add(GetAccelerometerZ());
            if (RotZList.Count > avCount)
            {
                RotZList.Remove(RotZList[0]);
            }
            AveregeZ = RotZList.Sum(obj => obj) / RotZList.Count;
        }

    }
}
