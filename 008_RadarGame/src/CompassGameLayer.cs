/*
 * Creates the single compass entity and centers it in the view using GameCoefficients sizes. It
 * publishes the compass through a static field, so GameScene reaches it without holding a layer
 * reference.
 */
using Quatetro.Domains;
using Quatetro.Utils;
using CocosSharp;

namespace RadarGame
{
    public class CompassGameLayer : CCLayer
    {
        /// <summary>
        /// Each new layer overwrites this field, so GetCompass returns the most recently created
        /// compass.
        /// </summary>
        private static RadarGame.Entities.CompassEntity COMPASS;

        private Listener.IActionCallbackRadarGame m_ActionTouchListener;

        public CompassGameLayer (Listener.IActionCallbackRadarGame actionTouchListener)
        {
            COMPASS = new Entities.CompassEntity (actionTouchListener);
            m_ActionTouchListener = actionTouchListener;
            COMPASS.PositionX = GameCoefficients.RADAR_VIEW_WIDTH / 2;
            COMPASS.PositionY = GameCoefficients.RADAR_VIEW_HEIGHT / 2;
            this.AddChild (COMPASS, 0);
            GetCompass ();
        }

        public static RadarGame.Entities.CompassEntity GetCompass ()
        {
            return COMPASS;
        }
    }
}
