/*
 * Runs the radar screen: it builds a background layer and the compass layer, then turns raw
 * touches into gestures. Touch began and ended keep a running count of fingers down. With two or
 * more fingers, moved events compare finger distance and call RemoveItems or AddItems on the
 * listener; with one, a vertical drag moves the compass, fades it and enlarges the background. On
 * release the compass and background animate back, and a far enough downward drag calls
 * PullToRefresh. The compass is reached through CompassGameLayer's static accessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quatetro.Domains;
using Quatetro.Utils;
using RadarGame.Utils;
using CocosSharp;

namespace RadarGame.Scenes
{
    public class GameScene : CCScene
    {
        /// <summary>
        /// Set by the constructor, so GetInstance returns the most recently built scene.
        /// </summary>
        private static GameScene GAME_SCENE_INSTANCE;

        /// <summary>
        /// Resting position of the compass, captured in Init; every release moves the compass back
        /// to it.
        /// </summary>
        public static float COMPASS_GAME_CURRENT_POS_X;

        public static float COMPASS_GAME_CURRENT_POS_Y;

        /// <summary>
        /// Reference for opacity while dragging: the farther the finger is from this Y, the more
        /// transparent the compass becomes.
        /// </summary>
        public static float COMPASS_GAME_CENTER_POS_X;

        public static float COMPASS_GAME_CENTER_POS_Y;

        CCLayer m_CompassGameLayer;

        CCLayer m_BackgroundLayer;

        CCSprite m_CurrentBackground;

        /// <summary>
        /// Per-gesture records recreated on every touch-began; the first moved-by entry decides
        /// whether a single-finger drag is acted on at all.
        /// </summary>
        List<double> m_ListMovedByValue;

        List<double> m_ListDistanceValue;

        Listener.IActionCallbackRadarGame m_ActionTouchListener;

        byte m_CompassGameDefaultOpacity;

        List<string> m_BgImageList;

        /*Below variable counter contains the current background index value for m_BgImageList array*/
        public static Int32 CounterForBackground = 0;

        /// <summary>
        /// Vertical offset of the current single-finger drag from its start Y; it is negative when
        /// the finger moved down, since Cocos Y grows upward.
        /// </summary>
        private float m_MovedBy;

        private float m_DYBegan;

        /// <summary>
        /// Start of the previous touch-began, used as the second point when a second finger arrives
        /// in its own event.
        /// </summary>
        private CCPoint m_LastBeganLocation;

        private double m_PreviousDistance;

        /// <summary>
        /// Number of fingers down, summed from began events and reduced on end; this count, not
        /// touches.Count, decides pinch versus drag.
        /// </summary>
        private Int32 m_TouchBeganCount = 0;

        /// <summary>
        /// True while a pinch is in progress; it blocks single-finger dragging, so the finger left
        /// down after a pinch does not move the compass.
        /// </summary>
        private Boolean m_ZoomFlag;

        /// <summary>
        /// Counts moved events seen while the distance list holds a zero; reset on every touch end.
        /// </summary>
        private Int32 m_ZeroDistCount;

        private Int32 m_MoveRequiredForPullToRefresh;

        private CCScaleTo m_ScaleDownBackgroundAction;

        private float m_MinZoomDistance;

        private String TAG = "GameScene";

        public static GameScene GetInstance ()
        {
            return GAME_SCENE_INSTANCE;
        }

        /// <summary>
        /// Order matters: the layers must exist before the touch listener is attached to the
        /// compass layer, and Init reads the compass that CompassGameLayer creates.
        /// </summary>
        public GameScene (Listener.IActionCallbackRadarGame actionTouchListener, CCGameView gameView) : base (gameView)
        {
            GAME_SCENE_INSTANCE = this;
            this.m_ActionTouchListener = actionTouchListener;

            // For background  
            m_BgImageList = new List<String> (){ "Neutral.png", "Agility.png", "IPO.png" };

            CreateLayers ();
            CreateBackground ();
            CreateTouchListener ();
            Init ();
            InitAnimation ();
        }

        /// <summary>
        /// Captures the resting position and default opacity, and converts thresholds through the
        /// listener so they match distances converted the same way in HandleTouchesMoved.
        /// </summary>
        private void Init ()
        {
            COMPASS_GAME_CURRENT_POS_X = CompassGameLayer.GetCompass ().PositionX;
            COMPASS_GAME_CURRENT_POS_Y = CompassGameLayer.GetCompass ().PositionY;
            this.m_CompassGameDefaultOpacity = CompassGameLayer.GetCompass ().Opacity;
            COMPASS_GAME_CENTER_POS_X = COMPASS_GAME_CURRENT_POS_X;
            COMPASS_GAME_CENTER_POS_Y = COMPASS_GAME_CURRENT_POS_Y;
            this.m_MinZoomDistance = this.m_ActionTouchListener.ConvertPixelForDevice (GameCoefficients.PINCH_ZOOM_MIN_DISTANCE);
            this.m_MoveRequiredForPullToRefresh = (int) this.m_ActionTouchListener.ConvertPixelForDevice (GameCoefficients.MOVE_REQUIRED_FOR_PULL_TO_REFRESH);
        }

        private void InitAnimation ()
        {
            // A single CCScaleTo back to scale 1 over the compass return time, reused on every
            // release.
            this.m_ScaleDownBackgroundAction = new CCScaleTo (GameCoefficients.MOVE_BACK_COMPASS_ON_LEAVE_TIME, GameCoefficients.BACKGROUND_SCALE_VALUE_NORMAL); 
        }

        private void CreateBackground ()
        {
            // Creation is deferred into a CCCallFunc run as a scene action; until it runs,
            // m_CurrentBackground is null and the scale helpers skip it.
            CCSequence action = new CCSequence (new CCFiniteTimeAction[] {
                new CCCallFunc (() => this.CreateBackgroundAction ())
            });
            RunActionAsync (action);
        }

        private void CreateBackgroundAction ()
        {
            try {
                // The image comes from the static CounterForBackground; an index outside the three
                // names throws and is only logged, leaving no background.
                this.m_CurrentBackground = new CCSprite (m_BgImageList [CounterForBackground]);
                this.m_CurrentBackground.IgnoreAnchorPointForPosition = true;
                this.m_CurrentBackground.AnchorPoint = CCPoint.AnchorMiddle;
                this.m_CurrentBackground.ContentSize = new CCSize (GameCoefficients.RADAR_VIEW_WIDTH, GameCoefficients.RADAR_BG_HEIGHT);
                this.m_BackgroundLayer.AddChild (this.m_CurrentBackground, 0);
            } catch (Exception ex) {
                String strException = (ex != null) ? ex.Message : string.Empty;
                this.m_ActionTouchListener.ShowErrorLog (TAG, "CreateBackgroundAction", strException);
            }
        }

        private void CreateLayers ()
        {
            this.m_BackgroundLayer = new CCLayer ();
            this.AddLayer (m_BackgroundLayer, 0, 0);

            this.m_CompassGameLayer = new CompassGameLayer (m_ActionTouchListener);
            this.AddLayer (m_CompassGameLayer, 0, 0);
        }

        private void CreateTouchListener ()
        {
            // Attached to the compass layer; each handler receives all changed touches of an event
            // at once as a list.
            CCEventListenerTouchAllAtOnce touchListener = new CCEventListenerTouchAllAtOnce ();
            touchListener.OnTouchesMoved = HandleTouchesMoved;
            touchListener.OnTouchesBegan = HandleTouchesBegan;
            touchListener.OnTouchesEnded = HandleTouchesEnd;
            m_CompassGameLayer.AddEventListener (touchListener);
        }

        private void HandleTouchesEnd (IList<CCTouch> touches, CCEvent touchEvent)
        {
            this.m_ActionTouchListener.ShowErrorLog (TAG, "HandleTouchesEnd", "HandleTouchesEnd");
            
            try
            {

                // While the radar is deactivated nothing is processed, but the finally block still
                // runs and clears the finger count, so a later gesture starts from zero.
                if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                    return;

                // Checked before the count is reduced, so lifting either finger of a pinch reports
                // the pinch's end.
                if (m_TouchBeganCount >= 2)
                {
                    m_ActionTouchListener.OnPinchZoomEnds();
                }

                // Clamped at zero because more ends can arrive than were counted, for example when
                // began events returned early while the radar was deactivated.
                m_TouchBeganCount -= touches.Count;
                m_TouchBeganCount = m_TouchBeganCount < 0 ? 0 : m_TouchBeganCount;

                // Every release snaps the compass back and tests the last drag offset for
                // pull-to-refresh, whether or not a drag took place.
                MoveCompassToDefaultPosition();
                HandlePullToRefresh();
                
                // The pinch state survives only while a finger remains down.
                m_ZoomFlag = m_ZoomFlag && m_TouchBeganCount > 0;
                m_ZeroDistCount = 0;
            }
            catch (Exception ex)
            {
                String strException = (ex != null) ? ex.Message : string.Empty;
                this.m_ActionTouchListener.ShowErrorLog(TAG, "HandleTouchesEnd", strException);
            }
            finally
            {
                if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                    m_TouchBeganCount = 0;
            }
        }

        private void HandleTouchesBegan (IList<CCTouch> touches, CCEvent touchEvent)
        {
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                return;


            // Counted before the try block, so the total is kept even if the rest of this handler
            // throws.
            m_TouchBeganCount += touches.Count;

            try {
                this.m_MovedBy = 0;
                CCPoint startpoint = touches [0].Location;
                this.m_DYBegan = startpoint.Y;

                this.m_ZoomFlag = false;
                m_ListMovedByValue = new List<double> ();
                m_ListDistanceValue = new List<double> ();

                // Example: the first finger down gives a count of 1 and stores its location. A
                // second finger in its own event gives a count of 2 with touches.Count 1, so the
                // distance is measured to the stored first location.
                if ( m_TouchBeganCount >= 2)
                {
                    CCPoint other = touches.Count >= 2 ? touches[1].Location : this.m_LastBeganLocation;
                    float dx = (touches[0].Location.X - other.X);
                    float dy = (touches[0].Location.Y - other.Y);
                    this.m_PreviousDistance = Math.Sqrt (dx * dx + dy * dy);
                    this.m_ZoomFlag = true;
                }
                this.m_LastBeganLocation = startpoint;
            } catch (Exception ex) {
                String strException = (ex != null) ? ex.Message : string.Empty;
                this.m_ActionTouchListener.ShowErrorLog (TAG, "HandleTouchesBegan", strException);
            }
        }

        private void HandleTouchesMoved (IList<CCTouch> touches, CCEvent touchEvent)
        {
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                return;

            try {
                // Pinch path, chosen by the finger count rather than by the number of touches in
                // this event.
                if ( m_TouchBeganCount >= 2)
                {
                    m_ActionTouchListener.OnPinchZoomStarts();
                    float dx = (touches[0].Location.X - touches[1].Location.X);
                    float dy = (touches[0].Location.Y - touches[1].Location.Y);
                    double currentDistance = Math.Sqrt (dx * dx + dy * dy);

                    // The distance is truncated to int before it goes through the listener's
                    // device conversion.
                    currentDistance = m_ActionTouchListener.ConvertPixelForDevice ((int)currentDistance);
                    m_ListDistanceValue.Add (currentDistance);

                    // Contains scans the whole list, so once any zero is recorded every later move
                    // increments the counter. Example: a first distance of 0 gives list 1 and
                    // counter 1, so zoom is off. A non-zero distance followed by a zero gives list
                    // 2 and counter 1, so zooming continues.
                    if (m_ListDistanceValue.Contains (0)) {
                        m_ZeroDistCount++;
                    }

                    if (m_ListDistanceValue.Count == m_ZeroDistCount) {

                        m_ZoomFlag = false;

                    } else if (currentDistance > this.m_MinZoomDistance && currentDistance > this.m_PreviousDistance) {

                        this.m_ActionTouchListener.RemoveItems ();
                        this.m_ZoomFlag = true;

                    } else {

                        this.m_ActionTouchListener.AddItems ();
                        this.m_ZoomFlag = true;
                    }

                    // Each move is compared with the previous move, so direction is judged step by
                    // step.
                    this.m_PreviousDistance = currentDistance;
                } else if (touches.Count == 1 && m_TouchBeganCount <= 1) {

                    CCPoint pt1 = touches [0].Location;
                    CCPoint pt2 = touches [0].PreviousLocation;
                    // m_MovedBy is the total offset from the touch-began Y, while diffY is only
                    // this step's offset.
                    this.m_MovedBy = pt1.Y - this.m_DYBegan;

                    float diffY;
                    diffY = pt1.Y - pt2.Y;

                    m_ListMovedByValue.Add (this.m_MovedBy);

                    if (!this.m_ZoomFlag) {
                        // Gated on the first recorded offset: if its size was under 1, including
                        // 0, the whole drag is ignored until the next touch-began recreates the
                        // list.
                        if (m_ListMovedByValue [0] != 0) {
                            if (!(m_ListMovedByValue [0] > 0 && m_ListMovedByValue [0] < 1 || m_ListMovedByValue [0] < 0 && m_ListMovedByValue [0] > -1)) {
                                // The compass follows the finger by the per-step delta, opacity
                                // uses the finger's distance from the center Y, and the background
                                // scale uses the total drag. Example: a finger at Y 300 with
                                // center 500 gives 200, so opacity is 255 - 100 = 155; a total
                                // drag of -400 scales the background to 1.2.
                                CompassGameLayer.GetCompass ().PositionY = CompassGameLayer.GetCompass ().PositionY + diffY;

                                float value = GameScene.COMPASS_GAME_CENTER_POS_Y - pt1.Y;
                                CompassGameLayer.GetCompass ().SetOpacity (GameUtils.GetOpacityByMove (value));
                                ScaleBackground (GameUtils.GetBackgroundScaleValueByMove (this.m_MovedBy));
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                String strException = (ex != null) ? ex.Message : string.Empty;
                this.m_ActionTouchListener.ShowErrorLog (TAG, "HandleTouchesMoved", strException);
            }
        }

        private void HandlePullToRefresh ()
        {
			// m_MovedBy changes only in single-finger moves and is reset to 0 at touch-began.
			// Example: if the conversion leaves -120, a drag from Y 500 to 350 gives -150 < -120
			// and triggers the refresh.
			if ((int)m_MovedBy < m_ActionTouchListener.ConvertPixelForDevice (GameCoefficients.MOVE_REQUIRED_FOR_PULL_TO_REFRESH)) {
				if (this.m_ActionTouchListener != null) {
					this.m_ActionTouchListener.PullToRefresh ();
				}
			}
        }

        private void ScaleBackground (float scaleBy)
        {
            if (m_CurrentBackground != null) {
                m_CurrentBackground.Scale = scaleBy;
            }
        }

        private void ScaleBackgroundWithAnimation ()
        {
            if (m_CurrentBackground != null) {
                // Reuses the single action created in InitAnimation, easing the background back to
                // scale 1.
                m_CurrentBackground.RunAction (m_ScaleDownBackgroundAction);
            }
        }

        /// <summary>
        /// Deferred through a scene action like the background creation; because it is async void,
        /// callers cannot wait for the move to finish.
        /// </summary>
        public async void MoveCompassToDefaultPosition ()
        { 
            CCSequence action = new CCSequence (new CCFiniteTimeAction[] {
                new CCCallFunc (() => this.MoveCompassToDefaultPositionAction ())
            });
            await RunActionAsync (action);
        }

        private void MoveCompassToDefaultPositionAction ()
        {
            // Restores the opacity captured in Init and animates the compass back to its resting
            // point over the same time as the background.
            CompassGameLayer.GetCompass ().ResetOpacity(this.m_CompassGameDefaultOpacity);
            ScaleBackgroundWithAnimation ();
            CCMoveTo moveAction = new CCMoveTo (GameCoefficients.MOVE_BACK_COMPASS_ON_LEAVE_TIME, 
                                    new CCPoint (COMPASS_GAME_CURRENT_POS_X, COMPASS_GAME_CURRENT_POS_Y));
            CompassGameLayer.GetCompass ().RunAction (moveAction);
        }

        /// <summary>
        /// Call after changing CounterForBackground; the swap runs later as a scene action.
        /// </summary>
        public void ChangeBackground ()
        {
            CCSequence action = new CCSequence (new CCFiniteTimeAction[] {
                new CCCallFunc (() => this.ChangeBackgroundAction ())
            });
            RunActionAsync (action);
        }
        
        public void ChangeBackgroundAction ()
        {
            try {
                if (this.m_CurrentBackground != null) {
                    // Only the texture changes, and the existing sprite keeps its size, position
                    // and current scale; if the background does not exist yet, nothing happens.
                    this.m_CurrentBackground.Texture = CCTextureCache.SharedTextureCache.AddImage (m_BgImageList [CounterForBackground]);
                }
            } catch (Exception ex) {
                String strException = (ex != null) ? ex.Message : string.Empty;
                this.m_ActionTouchListener.ShowErrorLog (TAG, "ChangeBackground", strException);
            }
        }
    }
}
