/*
 * Tracks how far the device has turned from a starting compass heading. Setting IsPlay to true,
 * which Start does, asks CompassHelper to start readings, clears the history and captures the
 * start heading. Each frame, Update pulls the latest heading from CompassHelper and keeps a window
 * of avCount readings. It stores their circular mean in AveregeMagneticHeading, which
 * GetCurrentDiffrence compares with the start heading. StopCompassInput only stops the helper and
 * leaves IsPlay as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class CompassInput : MonoBehaviour
    {
        /// <summary>
        /// Window size for averaging; with 1 the average is just the newest reading.
        /// </summary>
        private const int avCount = 1;

        public float? AveregeMagneticHeading;
        List<float> MagneticHeadingList = new System.Collections.Generic.List<float>();

        public CompassHelper CompassHelper;

        /// <summary>
        /// Stays null until a first reading arrives; GetCurrentDiffrence fills it in lazily.
        /// </summary>
        float? StartCompassMagneticHeading; //Начальное значение для расчетов

        bool isPlay = false;
        public bool IsPlay
        {
            get { return isPlay; }
            set
            {
                // Runs on every assignment, even when the value does not change, so the provider
                // is requested again each time.
                CompassHelper.StartCompass();

                if (isPlay == value)
                {
                    return;
                }
                isPlay = value;

                if (!value)
                {
                    return;
                }
                MagneticHeadingList = new List<float>();
                // isPlay is already true here, so InitStartValue does capture the heading; the
                // heading is null if no reading has arrived yet.
                InitStartValue();
            }
        }

        public void InitStartValue()
        {
            if (IsPlay)
            {
                StartCompassMagneticHeading = CompassHelper.GetCompassValue();
            }
        }

        void Start()
        {
            IsPlay = true;
        }

        public void StopCompassInput()
        {
            CompassHelper.StopCompass();
        }

        private float? GetCompassMagneticHeading()
        {
            return CompassHelper.GetCompassValue();
        }

        public float LastMagneticHeading
        {
            get
            {
                // -1 signals that no reading is stored yet.
                return MagneticHeadingList == null || MagneticHeadingList.Count == 0
                    ? -1 : MagneticHeadingList.Last();
            }
        }

        /// <summary>
        ///  Узнать текущую разницу
        /// </summary>
        public float GetCurrentDiffrence()
        {
            // The first call after a reset only records the start heading and reports no turn.
            if (!StartCompassMagneticHeading.HasValue)
            {
                StartCompassMagneticHeading = GetCompassMagneticHeading();
                return 0;
            }
            if (!AveregeMagneticHeading.HasValue)
            {
                return 0;
            }
            var startDegree = StartCompassMagneticHeading.Value;
            var nowDegree = AveregeMagneticHeading.Value;
            // The difference is folded into -180..180 so that crossing north keeps the sign of the
            // turn. For example, start 350 and now 10 gives -340, which is rewritten to 20; start
            // 10 and now 350 gives 340, which is rewritten to -20.
            var diff = nowDegree - startDegree;
            if (diff < -180)
            {
                //2Pi сдвиг
                diff = 360 - startDegree + nowDegree;
                //Здесь всегда положительное значение
            }
            if (diff > 180)
            {
                //2Pi сдвиг
                diff = -(360 - nowDegree + startDegree);
                //Здесь всегда отрицательное значение
            }

            return diff;
        }

        private static float DegreeToRadian(float angle)
        {
            return (float)Math.PI * angle / 180.0f;
        }
        private static float RadianToDegree(float angle)
        {
            return angle * (180.0f / (float)Math.PI);
        }

        /// <summary>
        /// Получить усредненное значение углов
        /// </summary>
        static float GetAveredgeDegree(List<float> values)
        {
            double meanX = 0;
            double meanY = 0;
            double mean = 0;
            foreach (var val in values)
            {
                float radians = DegreeToRadian(val);

                double sinx = Math.Sin(radians);
                meanX += sinx;
                double cosx = Math.Cos(radians);
                meanY += cosx;
            }


            meanX /= values.Count();
            meanY /= values.Count();

            // The quadrant is chosen from the signs of the mean sine and cosine to map atan into
            // 0..360. For example, 30° stays 30; 200° gives atan = 20° plus 180; 300° gives -60°
            // plus 360.
            if (meanX > 0 && meanY > 0)
            {
                mean = Math.Atan(meanX / meanY);
            }
            else if (meanY < 0)
            {
                mean = Math.Atan(meanX / meanY) + Math.PI;
            }
            else if (meanX < 0 && meanY > 0)
            {
                mean = Math.Atan(meanX / meanY) + 2 * Math.PI;
            }
            return RadianToDegree((float)mean);
        }

        void Update()
        {
            if (!IsPlay)
            {
                return;
            }
            float? magneticHeading = GetCompassMagneticHeading();
            if (!magneticHeading.HasValue)
            {
                return;
            }
            MagneticHeadingList.Add(magneticHeading.Value);

            if (MagneticHeadingList.Count > avCount)
            {
                // Drops the oldest reading to keep at most avCount values.
                MagneticHeadingList.Remove(MagneticHeadingList[0]);
            }

            AveregeMagneticHeading = GetAveredgeDegree(MagneticHeadingList);

            // The result is discarded; the call only fills in a missing start heading.
            GetCurrentDiffrence();
        }
    }
}
