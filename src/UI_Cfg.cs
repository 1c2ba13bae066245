/*
 * Static UI tuning values: a 1920 by 1080 reference canvas size, plus speeds, limits, waits and
 * intervals for button, gift, switch, warning and buy effects.
 */
using UnityEngine;

public class UI_Cfg
{
    public const int Canvas_W = 1920;
    public const int Canvas_H = 1080;

    public class Button
    {
        public static float Scale = 0.9f;
        public static float Speed = 2f;
        /// <summary>
        /// This field has no initializer, so it starts as Vector3.zero.
        /// </summary>
        public static Vector3 Scale_V3;
    }

    /// <summary>
    /// Fields without initializers, here and below, start at 0.
    /// </summary>
    public class Gift
    {
        public static float Speed;
    }

    public class Switch
    {
        public static float Speed;
    }

    public class PointWarning
    {
        public static float Interval;
    }

    public class Buy
    {
        public class Enlarge
        {
            public static float Speed;
            public static float Limit;
            public static float Wait;
        }

        public class Shrink
        {
            public static float Speed;
            public static float Limit;
            public static float Wait;
        }
    }
}
