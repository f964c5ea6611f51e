/*
 * Pure helpers that turn a drag offset into a background scale or a compass opacity, and choose a
 * member icon file name.
 */
using System;

namespace RadarGame.Utils
{
    public static class GameUtils
    {
        /// <summary>
        /// Example: an offset of -400 becomes 400 / 2000 = 0.2, giving scale 1.2; the scale has no
        /// upper limit.
        /// </summary>
        public static float GetBackgroundScaleValueByMove (float moveValue)
        {
            moveValue = Math.Abs (moveValue);
            float move = moveValue / GameCoefficients.BACKGROUND_SCALE_VALUE_FACTOR;
            float scaleValue = GameCoefficients.BACKGROUND_SCALE_VALUE_NORMAL + move;
            return scaleValue;
        }

        /// <summary>
        /// Example: 300 becomes 150, giving opacity 105; offsets of 510 or more are capped and give
        /// 0.
        /// </summary>
        public static byte GetOpacityByMove (float moveValue)
        {
            moveValue = Math.Abs (moveValue);
            float move = moveValue / 2;
            move = move > GameCoefficients.OPACITY_MAX ? GameCoefficients.OPACITY_MAX : move;
            byte value = (byte) ((byte) GameCoefficients.OPACITY_MAX - move);
            return value;
        }

		/// <summary>
		/// Returns the selected icon name when isSelected is true, otherwise the plain icon name.
		/// </summary>
		public static String GetImageIconForGender(String gender,bool isSelected)
		{
			if(isSelected) return "member_icon_selected.png";
			else return "member_icon.png";
		}
    }
}
