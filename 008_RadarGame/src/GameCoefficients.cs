/*
 * Holds the shared tuning values for the radar screen. The view size is written by
 * GameController.Initialize and read by the layers, and the rest are constant animation times,
 * scales, opacities and touch thresholds.
 */
using System;
using CocosSharp;

namespace RadarGame
{
    public class GameCoefficients
    {
        /// <summary>
        /// Filled from the game view's size before any scene is built; the compass is centered at
        /// half of each value.
        /// </summary>
        public static float RADAR_VIEW_WIDTH;
        public static float RADAR_VIEW_HEIGHT;
        /// <summary>
        /// Height given to the background sprite in GameScene, whose width comes from
        /// RADAR_VIEW_WIDTH.
        /// </summary>
        public static Int32 RADAR_BG_HEIGHT;
        public const float SCALE_VALUE_MEMBER_NORMAL = 0.75f;

        public const float SCALE_VALUE_MEMBER_COLLIDE = 1f;

        public const float SCALE_TIME_NORMAL = 0.15f;

        public const float SCALE_TIME_COLLIDE = 0.15f;

        public const float SCALE_DOWN_VALUE_CENTER_DOG = 0.5f;

        public const float SCALE_UP_VALUE_CENTER_DOG = 0.65f;

        public const float SCALE_UP_TIME_VALUE_CENTER_DOG = 0.6f;

        public const float SCALE_DOWN_TIME_CENTER_DOG = 0.3f;

        public const float SWEEP_ROTATE_SPEED = 1.75f;

        public static byte DEFAULT_OPACITY_SWEEP = 100;

        public const Int32 SWEEP_ROTATION_DIRECTION = 1;

        public const float SWEEP_ROTATION_TIME = 3.5f;

        public const Int32 SWEEP_ROTATION_ANGLE = 720;

        public const Int32 BEARING_ANGLE_DIRECTION = 1;

        public const Int32 PADDING_RADAR = 120;

        public const Int32 MOVE_UP_RADAR_VALUE = 70;

        public const float SCALE_DOWN_VALUE_COMPASS = 0.8f;

        public const float SCALE_UP_VALUE_COMPASS = 1f;

        public const int MOVE_VALUE_REMOVE_MEMBER_JUMP = 50;

        public const int JUMP_VALUE_REMOVE_MEMBER_NORMAL = 100;

        public const int JUMP_VALUE_REMOVE_MEMBER_EXTRA = 125;

        public const float JUMP_TIME_REMOVE_MEMBER = 0.7f;

        public const float MOVE_TIME_MEMBER = 0.2f;

        public const float MOVE_TIME_MEMBER_ZERO = 0f;

        public const float MOVE_UP_TIME_RADAR = 0.1f;

        public const float MOVE_DOWN_TIME_RADAR = 0.1f;

        public const int MEMBERS_DISTANCE_VALUE_FROM_CENTER = 10;

        public const Int32 ANGLE_DIVIDER_X = 180;

        public const Int32 ANGLE_DIVIDER_Y = 360;

        public const Int32 CLICK_HANDLE_DISTANCE = 10;

        public const Int32 TOUCH_AREA_VALUE = 20;

        public const float SHOOT_TIME = 0.05f;

        public const float ADD_TIME = 0.1f;

        public const double ANIMATION_CIRCLE_ANGLE = 20.0;

        public const float LOW_ANIM_DURATION = 0.5f;

        public const float ANIM_CIRCLE_RADIUS = 100f;

        /// <summary>
        /// Opacity bounds for byte values; GetOpacityByMove subtracts from the maximum and caps the
        /// fade amount at it.
        /// </summary>
        public const int OPACITY_MAX = 255;

        public const int OPACITY_ZERO = 0;

        /// <summary>
        /// Pinch spread, before device conversion, that must be exceeded before RemoveItems fires;
        /// GameScene converts it once in Init.
        /// </summary>
        public const int PINCH_ZOOM_MIN_DISTANCE = 200;

        /// <summary>
        /// Negative because a pull-to-refresh is a downward drag, measured as current Y minus start
        /// Y with Y growing upward.
        /// </summary>
        public const int MOVE_REQUIRED_FOR_PULL_TO_REFRESH = -120;

        /// <summary>
        /// Duration of both the compass return and the background scale-down after a release.
        /// </summary>
        public const float MOVE_BACK_COMPASS_ON_LEAVE_TIME = 0.2f;

        public const int BACKGROUND_SCALE_VALUE_NORMAL = 1;

        /// <summary>
        /// Divisor for turning a drag into a background scale: each 2000 units of drag add 1 to the
        /// scale.
        /// </summary>
        public const int BACKGROUND_SCALE_VALUE_FACTOR = 2000;

        public const double MINIMUM_DEGREE_FOR_ROTATION = 25.0;

        public const Int32 MINIMUM_RADAR_MOVE_REQUIRED = 10;

    }
}
