    /*
     * Draws a radar compass: a radar image, a rotating sweep, a center dog and one sprite per
     * RadarMember, placed by distance and bearing around the node origin. Most public calls wrap
     * their work in a CCCallFunc action, so the work runs from this node's action update rather
     * than directly in the caller. Building, removing and filtering member sprites each wait on
     * one static semaphore and lock the member list. SetMembersListSize stores the data and builds
     * the sprites, then schedules PerformCollision, which pulses each member the sweep crosses. A
     * short tap selects the members under a small square and reports them to the callback; while
     * the radar is deactivated, only a tap on the dog counts, and it asks the callback to activate
     * the radar.
     */
    using System;
    using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CocosSharp;
using Quatetro.Domains;
using Quatetro.Utils;
using RadarGame.Listener;
using RadarGame.Model;
using RadarGame.Scenes;
using RadarGame.Utils;

namespace RadarGame.Entities
{
    /// <summary>
    /// All children share this node's local space: the radar, sweep and dog keep the default
    /// position at the origin, and members are placed around m_Origin, so the node origin is the
    /// radar center.
    /// </summary>
    public class CompassEntity : CCNode
    {
        #region Constants

        private CCSprite m_Radar;
        private CCSprite m_Sweep;
        private CCSprite m_CenterDog;
        private CCScaleTo m_ScaleUp;
        private CCScaleTo m_ScaleDown;
        /// <summary>
        /// One sequence instance is run on every member the sweep hits in PerformCollision: it
        /// scales up to the collide value, then back to the normal value, giving one pulse.
        /// </summary>
        private CCSequence m_ScaleUpAndDownSeq;
        private CCScaleTo m_ScaleUpDog;
        private CCScaleTo m_ScaleDownDog;
        /// <summary>
        /// The dog's pulse, repeated forever by StartCenterDogAnimationAction, scales to absolute
        /// values, so it replaces the initial 0.5 scale set in AddDog.
        /// </summary>
        private CCSequence m_ScaleUpAndDownSeqDog;

        /// <summary>
        /// This field is static, so it is shared by every CompassEntity instance. It keeps the
        /// calculate, remove-all and filter actions from running at the same time, because each of
        /// them mutates the sprite list.
        /// </summary>
        private static SemaphoreSlim m_Semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// This field is also static and shared across instances. It guards only the starting of
        /// the rotation actions in RotateRadarAction.
        /// </summary>
        private static SemaphoreSlim m_SemaphoreForRadarRotationActions = new SemaphoreSlim(1, 1);
        #endregion

        #region Variables/Properties

        /// <summary>
        /// This returns the live list, not a copy, so callers see sprites added or removed by later
        /// actions.
        /// </summary>
        public List<MemberSprite> ListRadarMemberSprites
        {
            get { return m_ListRadarMemberSprites; }
        }

        private IActionCallbackRadarGame m_ActionTouchListener;
        /// <summary>
        /// This holds the latest copy from SetMembersListSize and serves as the lock object for
        /// most changes to the member and sprite lists.
        /// </summary>
        private List<RadarMember> m_ListRadarMember = new List<RadarMember>();
        private List<MemberSprite> m_ListRadarMemberSprites = new List<MemberSprite>();
        /// <summary>
        /// Replaced by each tap in GetSelectedMembersAction and by each SetSelectedMembers call.
        /// </summary>
        private List<MemberSprite> m_MembersSelected = new List<MemberSprite>();
        /// <summary>
        /// Stays (0,0), the center of this node's local space, which PlacePoints and
        /// GetOutSidePoints use as the radar center.
        /// </summary>
        private CCPoint m_Origin;
        /// <summary>
        /// Sets the scale for member placement: a member at this distance lands on the radar rim
        /// (see GetPointsUnitMultiplier).
        /// </summary>
        private double m_MaxDistance;
        private double m_MinDistance;
        private double m_UserLat;
        private double m_UserLng;
        /// <summary>
        /// CalculateMembersAction builds sprites only while the sprite count is below this count.
        /// </summary>
        private int m_ShowMembersCount;
        private double m_TouchBeganTime;
        private double m_TouchEndTime;
        private bool m_ShowAnimation;
        /// <summary>
        /// The step in device pixels that MoveUpRadar adds to, and MoveDownRadar subtracts from,
        /// the shared compass Y.
        /// </summary>
        private int m_MoveUpRadarValue;
        /// <summary>
        /// The gap in device pixels between the dog's edge and the nearest possible member
        /// position.
        /// </summary>
        private int m_MembersDistanceValueFromCenter;
        private CCPoint m_TouchEndLocation;
        /// <summary>
        /// HandleEnd sets this, and the queued GetSelectedMembersAction or CheckCenterDogClick
        /// reads it afterwards.
        /// </summary>
        private int m_TouchAreaWidthHeightInDp;
        private string TAG = "CompassEntity";
        /// <summary>
        /// A single stored action that StartSweepRotate re-adds each time the radar is activated.
        /// </summary>
        private CCSpeed m_SweepRotateAction;

        #endregion

        #region Constructor

        /// <summary>
        /// The order matters. Init needs the callback for pixel conversion. InitAnimations must run
        /// before AddSweep, which starts the sweep action. Children with the same z-order draw in
        /// the order they are added, so the dog draws over the sweep and the sweep over the radar.
        /// </summary>
        public CompassEntity(IActionCallbackRadarGame actionTouchListener)
        {
            m_ActionTouchListener = actionTouchListener;
            Init();
            InitAnimations();
            AddRadar();
            AddSweep();
            AddDog();
            AddTouchListeners();
        }

        #endregion

        #region Initialisation Methods

        private void Init()
        {
            m_Origin = new CCPoint(0, 0);
            // ConvertPixelForDevice returns a converted value, and the cast truncates it to whole
            // pixels.
            m_MoveUpRadarValue = (int)m_ActionTouchListener.ConvertPixelForDevice(GameCoefficients.MOVE_UP_RADAR_VALUE);
            m_MembersDistanceValueFromCenter = (int)m_ActionTouchListener.ConvertPixelForDevice(GameCoefficients.MEMBERS_DISTANCE_VALUE_FROM_CENTER);
            m_ListRadarMember = new List<RadarMember>();
            m_TouchAreaWidthHeightInDp = (int)m_ActionTouchListener.ConvertPixelForDevice(GameCoefficients.TOUCH_AREA_VALUE);
        }

        private void InitAnimations()
        {
            //members
           
            m_ScaleUp = new CCScaleTo(GameCoefficients.SCALE_TIME_COLLIDE, GameCoefficients.SCALE_VALUE_MEMBER_COLLIDE);
            m_ScaleDown = new CCScaleTo(GameCoefficients.SCALE_TIME_NORMAL, GameCoefficients.SCALE_VALUE_MEMBER_NORMAL);

            // Run on a member that the sweep touches and that is not selected; selected members
            // are held at the collide scale instead.
            m_ScaleUpAndDownSeq = new CCSequence(m_ScaleUp, m_ScaleDown);

            //dog        
            m_ScaleUpDog = new CCScaleTo(GameCoefficients.SCALE_UP_TIME_VALUE_CENTER_DOG, GameCoefficients.SCALE_UP_VALUE_CENTER_DOG);
            m_ScaleDownDog = new CCScaleTo(GameCoefficients.SCALE_DOWN_TIME_CENTER_DOG, GameCoefficients.SCALE_DOWN_VALUE_CENTER_DOG);

            m_ScaleUpAndDownSeqDog = new CCSequence(m_ScaleUpDog, m_ScaleDownDog);

            //sweep
            CCFiniteTimeAction rotateForever = new CCRotateBy(GameCoefficients.SWEEP_ROTATION_TIME, GameCoefficients.SWEEP_ROTATION_ANGLE);
            // The repeat never finishes, so the sweep turns until StopSweepAnimation removes it.
            CCRepeatForever rotateForeverAction = new CCRepeatForever(rotateForever);
            // One 720-degree turn every 3.5 s, run at 1.75 times speed, takes about 2 s.
            m_SweepRotateAction = new CCSpeed(rotateForeverAction, GameCoefficients.SWEEP_ROTATE_SPEED);
        }

        private void AddDog()
        {
            m_CenterDog = new CCSprite("center_dog.png");
            // The dog starts at half its texture size.
            m_CenterDog.Scale = 0.5f;
            m_CenterDog.AnchorPoint = CCPoint.AnchorMiddle;
            this.AddChild(m_CenterDog, 0);
        }

        private void AddRadar()
        {
            m_Radar = new CCSprite("radar.png");
            m_Radar.AnchorPoint = CCPoint.AnchorMiddle;
            this.AddChild(m_Radar, 0);
        }

        private void AddSweep()
        {
            m_Sweep = new CCSprite("radar_sweep.png");
            m_Sweep.AnchorPoint = CCPoint.AnchorMiddle;
            // Stays at the default sweep opacity; SetOpacity never raises the sweep above it.
            m_Sweep.Opacity = GameCoefficients.DEFAULT_OPACITY_SWEEP;
            this.AddChild(m_Sweep, 0);
            StartSweepRotate();
        }

        private void StartSweepRotate()
        {
            // The second argument false adds the action unpaused, so rotation starts at once.
            m_Sweep.AddAction(m_SweepRotateAction, false);
            // With the lower-right anchor at the node origin, the sweep image pivots around its
            // corner, so it turns around the radar center like a clock hand.
            m_Sweep.AnchorPoint = CCPoint.AnchorLowerRight;
        }

        private void StopSweepAnimation()
        {
            // This removes the repeat-forever action; a later StartSweepRotate adds the same
            // stored action again.
            m_Sweep.StopAllActions();
        }

        /// <summary>
        /// Scheduled every frame by CalculateMembersAction and ActivateRadarAction, and unscheduled
        /// by DeactivateRadarAction; obj is the frame delta passed by the scheduler.
        /// </summary>
        private void PerformCollision(float obj)
        {
            // Sprites hidden by FilterMembersAction are flagged IsRemoved and never pulse.
            var members =
                m_ListRadarMemberSprites.Where(m => !m.IsRemoved);

            foreach (var member in members)
            {
                // Both rectangles are in this node's space: the member box is relative to its
                // parent, and the sweep box is transformed to its parent.
                var collision = member.BoundingBox.IntersectsRect(m_Sweep.BoundingBoxTransformedToParent);
                // IsAnimating limits each sweep pass to one pulse; without it, every frame of
                // overlap would restart the sequence.
                if (collision && !member.IsAnimating)
                {
                    member.IsAnimating = true;
                    if (!member.IsTouched)
                    {
                        member.AnchorPoint = CCPoint.AnchorMiddle;
                        member.RunAction(m_ScaleUpAndDownSeq);
                    }
                    else
                    {
                        // A selected member is snapped to the collide scale instead of pulsing, so
                        // its selected look is kept.
                        member.Scale = GameCoefficients.SCALE_VALUE_MEMBER_COLLIDE;
                    }
                }
                else if (!collision)
                {
                    // collision is false in this branch, so the flag is cleared and the next
                    // overlap pulses again.
                    member.IsAnimating = collision;
                    member.Scale = member.IsTouched ? GameCoefficients.SCALE_VALUE_MEMBER_COLLIDE : GameCoefficients.SCALE_VALUE_MEMBER_NORMAL;
                }
            }
        }

        public void StartCenterDogAnimation()
        {
            // This queues the start as an action, so it runs in this node's next action update.
            var seq = new CCSequence(new CCCallFunc(StartCenterDogAnimationAction));
            RunAction(seq);
        }

        public void StartCenterDogAnimationAction()
        {
            if (m_CenterDog != null)
            {
                m_CenterDog.AnchorPoint = CCPoint.AnchorMiddle;
                // The pulse repeats until StopCenterDogAnimationAction or
                // DeactivateCenterDogAction stops the dog's actions.
                CCActionState actionstate = m_CenterDog.RepeatForever(m_ScaleUpAndDownSeqDog);
            }
        }

        public void StopCenterDogAnimation()
        {
            var seq = new CCSequence(new CCCallFunc(StopCenterDogAnimationAction));
            RunAction(seq);
        }

        public void StopCenterDogAnimationAction()
        {
            if (m_CenterDog != null)
            {
                m_CenterDog.StopAllActions();
                // After the pulse is stopped mid-scale, the dog is animated to the scale-down
                // value so it does not freeze at a partial size.
                m_CenterDog.RunAction(m_ScaleDownDog);
            }
        }

        /// <summary>
        /// The sweep is capped at its default opacity. For example, a value above
        /// DEFAULT_OPACITY_SWEEP leaves the sweep at the default, while the radar, dog and members
        /// take the given value.
        /// </summary>
        public void SetOpacity(byte opacity)
        {
            if (opacity > GameCoefficients.DEFAULT_OPACITY_SWEEP)
                m_Sweep.Opacity = GameCoefficients.DEFAULT_OPACITY_SWEEP;
            else
                m_Sweep.Opacity = opacity;
            m_Radar.Opacity = opacity;
            m_CenterDog.Opacity = opacity;
            foreach (var memberSprite in m_ListRadarMemberSprites)
                memberSprite.Opacity = opacity;
        }

        /// <summary>
        /// Unlike SetOpacity, the sweep always returns to its default here, whatever value is
        /// passed.
        /// </summary>
        public void ResetOpacity(byte opacity)
        {
            m_Sweep.Opacity = GameCoefficients.DEFAULT_OPACITY_SWEEP;
            m_Radar.Opacity = opacity;
            m_CenterDog.Opacity = opacity;
            foreach (var memberSprite in m_ListRadarMemberSprites)
                memberSprite.Opacity = opacity;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copies the data into fields first, because CalculateMembersAction reads only fields when
        /// it runs later.
        /// </summary>
        public async Task SetMembersListSize(List<RadarMember> listRadarMember, double maxDistance, double minDistance,
            double userLat, double userLong, bool showAnimation)
        {
            // The count comes from the argument list, before the copy, and becomes the threshold
            // checked in CalculateMembersAction.
            m_ShowMembersCount = listRadarMember.Count;
            lock (m_ListRadarMember)
            {
                m_ListRadarMember.Clear();
                m_ListRadarMember.AddRange(listRadarMember);
            }
            m_MaxDistance = maxDistance;
            m_MinDistance = minDistance;
            m_UserLat = userLat;
            m_UserLng = userLong;
            m_ShowAnimation = showAnimation;
            await CalculateMembersPosition();
        }

        /// <summary>
        /// After the sprites are calculated, the compass is moved to its default position through
        /// the GameScene instance, when one exists.
        /// </summary>
        private async Task CalculateMembersPosition()
        {
            try
            {
                var action = new CCSequence(new CCCallFunc(CalculateMembersAction));
                // CalculateMembersAction is async void, so this sequence ends when that method
                // first yields at the semaphore; its guarded body can finish after this await
                // returns.
                await RunActionAsync(action);

                //move compass to actual position
                if (GameScene.GetInstance() != null)
                    GameScene.GetInstance().MoveCompassToDefaultPosition();
            }
            catch (Exception e)
            {
                string errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "CalculateMembersPosition", errorMessage);
            }
        }

        /// <summary>
        /// This is the CCCallFunc body. It waits on the shared semaphore and then locks the member
        /// list, so it does not interleave with remove-all or filter.
        /// </summary>
        private async void CalculateMembersAction()
        {
            try
            {
                await m_Semaphore.WaitAsync();
                lock (m_ListRadarMember)
                {
                    // No sprites are added once there are as many sprites as members. Because the
                    // sprite list only grows here, a new list of the same or smaller size adds
                    // nothing until RemoveAllMembers clears the sprites.
                    if (m_ListRadarMemberSprites.Count < m_ShowMembersCount)
                    {
                        // This is computed once for the whole batch from the stored maximum, so
                        // every member shares the same distance scale.
                        var multiplierValue = GetPointsUnitMultiplier(m_MaxDistance);

                        foreach (var radarMember in m_ListRadarMember)
                        {
                            // A member whose UserId already has a sprite is skipped, so repeated
                            // calls never duplicate sprites.
                            if (m_ListRadarMemberSprites.Any(s => s.RadarMember.UserId.Equals(radarMember.UserId)))
                                continue;
                            var member = new MemberSprite(
                                GameUtils.GetImageIconForGender(radarMember.Gender, false))
                            {
                                RadarMember = radarMember
                            };
                            double distance = radarMember.Distance;

                            // PlacePoints turns distance and bearing into a point in this node's
                            // space, relative to the radar center.
                            var finalPoint = PlacePoints(distance, radarMember.Bearing, multiplierValue);

                            member.Scale = GameCoefficients.SCALE_VALUE_MEMBER_NORMAL;
                            m_ListRadarMemberSprites.Add(member);
                            this.AddChild(member, 0);

                            //animate members to position
                            if (m_ShowAnimation)
                            {
                                // When animated, the sprite starts at the origin and moves out
                                // over 0.2 s; the callback then snaps its exact final coordinates.
                                var finalAction = new CCMoveTo(0.2f, finalPoint);
                                var setPosition = new CCCallFuncN(node =>
                                {
                                    member.PositionX = finalPoint.X;
                                    member.PositionY = finalPoint.Y;
                                });
                                member.RunActions(finalAction, setPosition);
                            }
                            else
                            {
                                member.PositionX = finalPoint.X;
                                member.PositionY = finalPoint.Y;
                            }
                        }
                        // The callback's current selection is applied to the new sprites, so
                        // selected members keep their highlight after a rebuild.
                        var members = m_ActionTouchListener.GetSelectedMembers();
                        SetSelectedMembers(members);
                        m_ActionTouchListener.FilteredMembers();
                        // Collision checks start only after at least one pass has built sprites.
                        Schedule(PerformCollision);
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "CalculateMembersAction", errorMessage);
            }
            finally
            {
                // The release is in finally, so an exception during the build does not leave the
                // filter and remove actions blocked.
                m_Semaphore.Release();
            }
        }

        #endregion

        #region Touch Listeners

        private void AddTouchListeners()
        {
            // OnTouchEnded fires only when OnTouchBegan returns true, and HandleBegan returns true
            // in both radar states.
            var touchListener = new CCEventListenerTouchOneByOne
            { OnTouchBegan = HandleBegan, OnTouchEnded = HandleEnd };
            AddEventListener(touchListener);
        }

        /// <summary>
        /// This maps distance units to points so that the farthest member lands on the radar rim.
        /// For example, radar width 600, dog width 100, gap 40 and maxDistance 5 give
        /// (600-100-40)/10 = 46 points per unit. A maxDistance of 0 returns 0, which PlacePoints
        /// treats as a special case.
        /// </summary>
        private double GetPointsUnitMultiplier(double maxDistance)
        {
            double multiplierValue = 0;
            if (maxDistance != 0)
            {
                multiplierValue = (m_Radar.ContentSize.Width - m_CenterDog.ContentSize.Width -
                                   m_MembersDistanceValueFromCenter) / (2 * maxDistance);
            }
            return multiplierValue;
        }

        /// <summary>
        ///     Placing radar points co-ordinates
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="bearingAngle"></param>
        /// <param name="pointsMultiplier"></param>
        /// <returns></returns>
        private CCPoint PlacePoints(double distance, double bearingAngle, double pointsMultiplier)
        {
            // With no scale, every member is placed on the rim, at half the radar width, whatever
            // its distance.
            if (pointsMultiplier == 0)
            {
                distance = m_Radar.ContentSize.Width / 2;
            }
            else
            {
                distance = (float)(distance * pointsMultiplier);
                // The offset keeps members clear of the dog. Continuing the example, distance 5
                // gives 5*46 + 50 + 20 = 300, exactly the rim, and distance 0 gives 70. The gap is
                // halved with integer division, so an odd gap loses half a pixel.
                distance += m_CenterDog.ContentSize.Width / 2 + m_MembersDistanceValueFromCenter / 2;
            }
            CCPoint finalPosition;

            var bearing = (float)bearingAngle * GameCoefficients.BEARING_ANGLE_DIRECTION;

            // X uses the sine and Y the cosine, so when the direction factor is 1, bearing 0
            // points straight up and bearing 90 points right: distance 300 at 90 gives (300, 0).
            var angleInRadians = bearing * (Math.PI / 180);
            var cosine = Math.Cos(angleInRadians);
            var sine = Math.Sin(angleInRadians);

            finalPosition.X = m_Origin.X + (float)(distance * sine);
            finalPosition.Y = m_Origin.Y + (float)(distance * cosine);

            return finalPosition;
        }

        /// <summary>
        ///     Scaling down Radar (used after radar disable)
        /// </summary>
        public void ScaleDownRadar()
        {
            // The scale animates over 0.1 s while MoveUpRadar animates the position over the same
            // time.
            var scaleAction = new CCScaleTo(0.1f, GameCoefficients.SCALE_DOWN_VALUE_COMPASS);
            CompassGameLayer.GetCompass().RunAction(scaleAction);
            MoveUpRadar();
        }

        /// <summary>
        ///     Moving radar up (used after radar disable)
        /// </summary>
        private void MoveUpRadar()
        {
            // The shared static Y grows by one step on every call, so repeated calls move the
            // compass higher each time.
            GameScene.COMPASS_GAME_CURRENT_POS_Y = GameScene.COMPASS_GAME_CURRENT_POS_Y + m_MoveUpRadarValue;

            var movedAction =
                new CCMoveTo(0.1f,
                    new CCPoint(GameScene.COMPASS_GAME_CURRENT_POS_X, GameScene.COMPASS_GAME_CURRENT_POS_Y));
            CompassGameLayer.GetCompass().RunAction(movedAction);
        }

        /// <summary>
        ///     Keeping Radar scaled down at its current position (used after radar disable)
        /// </summary>
        public void ScaleRemain()
        {
            // The scale is set at once, with no animation, and the compass is moved back to the
            // stored position without changing it.
            CompassGameLayer.GetCompass().Scale = GameCoefficients.SCALE_DOWN_VALUE_COMPASS;
            var movedAction =
                new CCMoveTo(0.1f,
                    new CCPoint(GameScene.COMPASS_GAME_CURRENT_POS_X, GameScene.COMPASS_GAME_CURRENT_POS_Y));
            CompassGameLayer.GetCompass().RunAction(movedAction);
        }

        /// <summary>
        ///     Scaling Normal Radar (used after radar activate)
        /// </summary>
        public void ScaleNormalRadar()
        {
            // The scale is set at once, while the position change in MoveDownRadar animates.
            CompassGameLayer.GetCompass().Scale = GameCoefficients.SCALE_UP_VALUE_COMPASS;
            MoveDownRadar();
        }

        /// <summary>
        ///     Moving radar down (used after radar activated)
        /// </summary>
        private void MoveDownRadar()
        {
            // The step is subtracted only when the compass is not already at the center Y. One
            // call undoes one MoveUpRadar, so after two moves up a single call leaves it one step
            // above center.
            if (GameScene.COMPASS_GAME_CURRENT_POS_Y != GameScene.COMPASS_GAME_CENTER_POS_Y)
            {
                GameScene.COMPASS_GAME_CURRENT_POS_Y = GameScene.COMPASS_GAME_CURRENT_POS_Y - m_MoveUpRadarValue;

                var movedAction =
                    new CCMoveTo(0.1f,
                        new CCPoint(GameScene.COMPASS_GAME_CURRENT_POS_X, GameScene.COMPASS_GAME_CURRENT_POS_Y));
                CompassGameLayer.GetCompass().RunAction(movedAction);
            }
        }

        /// <summary>
        /// Returning true claims the touch, so HandleEnd is called for it.
        /// </summary>
        private bool HandleBegan(CCTouch touch, CCEvent events)
        {
            //if radar deactivated, dont capture touch event
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
                return true;

            //capture touch event
            try
            {
                var pointWorldMove = touch.Location;
                var y = pointWorldMove.Y;

                var pointGlMove = touch.LocationOnScreen;

                TimeSpan t = new TimeSpan(DateTime.UtcNow.Ticks);
                // The current UTC ticks are stored as total milliseconds.
                m_TouchBeganTime = t.TotalMilliseconds;

                return true;
            }
            catch (Exception e)
            {
                string errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "HandleBegan", errorMessage);
                return false;
            }
        }

        private void HandleEnd(CCTouch touch, CCEvent events)
        {
            // StartLocation and Location are both in world space, so the tap distance compares
            // like with like.
            var pointStart = touch.StartLocation;
            m_TouchEndLocation = touch.Location;

            //if compass not activated, check only center dog click
            if (UtilityQuatetro.SharedInstance.ShouldRadarDeactivated())
            {
                CheckCenterDogClick();
            }
            else
            {
                //check click only
                try
                {
                    //calculate distance between start point and end point
                    float distanceBetweenDown = CalculateTouchDistanceForClick(pointStart.X, pointStart.Y,
                        m_TouchEndLocation.X,
                        m_TouchEndLocation.Y);
                    //check if it's click
                    if (distanceBetweenDown <= m_ActionTouchListener.ConvertPixelForDevice(GameCoefficients.CLICK_HANDLE_DISTANCE))
                    {
                        // Queuing the selection as an action means it reads m_TouchEndLocation as
                        // set just above.
                        var seq = new CCSequence(new CCCallFunc(GetSelectedMembersAction));
                        RunAction(seq);
                    }
                }
                catch (Exception e)
                {
                    string errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                    m_ActionTouchListener.ShowErrorLog(TAG, "HandleEnd", errorMessage);
                }
            }
        }

        private void GetSelectedMembersAction()
        {
            // Every tap re-evaluates all visible members, so the selection is replaced, not added
            // to.
            m_MembersSelected = CollisionBetweenSprites(m_TouchEndLocation);

            if (m_ActionTouchListener != null)
            {
                // The listener receives the selected list, which may be empty.
                m_ActionTouchListener.OnTouchDown(m_MembersSelected);
            }
            if (m_MembersSelected.Count == 0)
            {
                // An empty hit list also clears members that were highlighted by
                // SetSelectedMembers.
                UnselectMembers();
            }
        }

        public List<MemberSprite> CollisionBetweenSprites(CCPoint touchLocation)
        {
            var spriteCollided = new List<MemberSprite>();

            // The square is centered on the touch. For example, a 40-pixel area at touch (200,300)
            // gives the rect (180,280,40,40).
            var actualX = (int)touchLocation.X - m_TouchAreaWidthHeightInDp / 2;
            var actualY = (int)touchLocation.Y - m_TouchAreaWidthHeightInDp / 2;
            var touchArea = new CCRect(actualX, actualY, m_TouchAreaWidthHeightInDp, m_TouchAreaWidthHeightInDp);

            var members = m_ListRadarMemberSprites.Where(m => !m.IsRemoved);
            foreach (var member in members)
            {
                // The member box is transformed to world space to match the world touch location.
                if (member.BoundingBoxTransformedToWorld.IntersectsRect(touchArea) && !member.IsRemoved)
                {
                    // A hit gets the selected gender icon, the touched flag and the collide scale;
                    // PerformCollision then keeps its scale instead of pulsing it.
                    member.Texture =
                        CCTextureCache.SharedTextureCache.AddImage(GameUtils.GetImageIconForGender(
                            member.RadarMember.Gender, true));
                    member.IsTouched = true;
                    member.Scale = GameCoefficients.SCALE_VALUE_MEMBER_COLLIDE;
                    spriteCollided.Add(member);
                }
                else
                {
                    // A miss is reset to the normal icon and scale, so a tap clears every
                    // selection outside the square.
                    member.Texture =
                        CCTextureCache.SharedTextureCache.AddImage(GameUtils.GetImageIconForGender(
                            member.RadarMember.Gender, false));
                    member.IsTouched = false;
                    member.Scale = GameCoefficients.SCALE_VALUE_MEMBER_NORMAL;
                }
            }
            return spriteCollided;
        }

        public void UnselectMembers()
        {
            var seq = new CCSequence(new CCCallFunc(UnselectMembersAction));
            RunAction(seq);
        }

        private void UnselectMembersAction()
        {
            // Only members flagged as touched are reset; other members keep their current texture
            // and scale.
            var members = m_ListRadarMemberSprites.Where(m => m.IsTouched);
            foreach (var member in members)
            {
                member.Texture =
                    CCTextureCache.SharedTextureCache.AddImage(GameUtils.GetImageIconForGender(
                        member.RadarMember.Gender, false));
                member.IsTouched = false;
                member.Scale = GameCoefficients.SCALE_VALUE_MEMBER_NORMAL;
            }
        }

        #endregion
        #region Remove members

        public async Task RemoveAllMembers()
        {
            try
            {
                // Queuing the removal makes it run from this node's action update.
                var action = new CCSequence(new CCCallFunc(RemoveAllMembersAction));
                if (action != null)
                {
                    await RunActionAsync(action);
                }
            }
            catch (Exception e)
            {
                string errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "RemoveAllMembers", errorMessage);
            }
        }
        /// <summary>
        /// This waits on the same static semaphore as calculate and filter, so a removal never runs
        /// in the middle of a rebuild.
        /// </summary>
        private async void RemoveAllMembersAction()
        {
            try
            {
                await m_Semaphore.WaitAsync();
                if (m_ListRadarMemberSprites != null)
                {
                    lock (m_ListRadarMember)
                    {
                        // Sprites are removed from the node in every case, and the sprite list is
                        // cleared in every case.
                        foreach (var memberSprite in m_ListRadarMemberSprites)
                            RemoveChild(memberSprite, true);
                        // The member list is cleared too, so the count stored earlier no longer
                        // matches this list.
                        if (m_ListRadarMember.Count > 0)
                        {
                            m_ListRadarMember.Clear();
                        }
                    }
                }

                if (m_ListRadarMemberSprites != null)
                {
                    // Clearing the sprite list lets the next CalculateMembersAction rebuild every
                    // sprite, because the count check then passes.
                    lock (m_ListRadarMemberSprites)
                    {
                        m_ListRadarMemberSprites.Clear();
                    }
                }
            }
            catch (Exception e)
            {
                var errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "RemoveAllMembersAction", errorMessage);
            }
            finally
            {
                m_Semaphore.Release();
            }
        }
        #endregion

        #region Filter members
        /// <summary>
        /// posRemoved is the number of leading sprites to keep visible; the rest are animated out
        /// and hidden.
        /// </summary>
        public async Task FilterMembers(int posRemoved, bool requiresAnim = true, bool ended = false)
        {
            try
            {
                // The arguments are captured in a closure because CCCallFunc takes only a
                // parameterless action.
                Action filterMemberAction = () => FilterMembersAction(posRemoved, requiresAnim, ended);

                var action = new CCSequence(new CCCallFunc(filterMemberAction));
                if (action != null)
                {
                    // FilterMembersAction is async void, so this returns once that method first
                    // yields, not when its animations end.
                    await RunActionsAsync(action);
                }
            }
            catch (Exception e)
            {
                string errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "FilterMembers", errorMessage);
            }
        }

        /// <summary>
        /// For example, with 5 sprites and posRemoved 3, sprites 1 to 3 stay visible and the scale
        /// is refitted so the farthest of them sits on the rim, while sprites 4 and 5 slide to the
        /// rim, swing outside and hide.
        /// </summary>
        public async void FilterMembersAction(int posRemoved, bool requiresAnim = true, bool filterAnimEnded = false)
        {
            try
            {
                await m_Semaphore.WaitAsync();
                if (m_ListRadarMemberSprites != null && m_ListRadarMemberSprites.Count > 0)
                {
                    // A posRemoved of 0 gives an empty range, on which Max throws, and a
                    // posRemoved above the count makes GetRange throw; either way the catch logs
                    // the error and no sprite moves.
                    var listMembersRemaining = m_ListRadarMemberSprites.GetRange(0, posRemoved);
                    var maxDistance =
                        listMembersRemaining.Max(arg => arg.RadarMember.Distance);
                    // The stored maximum is replaced by the kept members' maximum, and that value
                    // is used for the rest of this pass.
                    m_MaxDistance = maxDistance;

                    var multiplierValue = GetPointsUnitMultiplier(maxDistance);

                    // This is the margin in points between the radar rim and the edge of the radar
                    // view.
                    float radiusPoints = (GameCoefficients.RADAR_VIEW_WIDTH - m_Radar.ContentSize.Width) / 2f;
                    // The margin is converted to distance units. For example, a 100-point margin
                    // at 46 points per unit is about 2.17 units, so maxDistance plus radius lands
                    // at the view edge.
                    double radius = radiusPoints / multiplierValue;

                    foreach (var memberSprite in m_ListRadarMemberSprites)
                    {
                        // This gives the 1-based position in list order, so pos <= posRemoved
                        // selects exactly the first posRemoved sprites.
                        var pos = m_ListRadarMemberSprites.IndexOf(memberSprite) + 1;
                        if (pos <= posRemoved)
                        {
                            var show = new CCShow();
                            if (filterAnimEnded)
                            {
                                // When an earlier filter animation has ended, the kept sprite's
                                // running actions are stopped before new moves are queued.
                                memberSprite.StopAllActions();
                            }
                            // Only sprites hidden by an earlier filter, with animation requested,
                            // arc back in; sprites that are already visible just glide to their
                            // rescaled positions.
                            if (memberSprite.IsRemoved && requiresAnim)
                            {
                                // start transition
                                var point0 = PlacePoints(maxDistance + radius,
                                    memberSprite.RadarMember.Bearing + 80 + 10,
                                    multiplierValue);
                                // point0 lies beyond the rim, at maxDistance plus radius, at
                                // bearing + 90; moving there before the show parks the
                                // still-hidden sprite outside the radar.
                                var move0 = new CCMoveTo(GameCoefficients.MOVE_TIME_MEMBER_ZERO, point0);

                                // The arc in: first the rim at bearing + 80, then the member's own
                                // distance at +60, +40 and +20, and finally its true bearing.
                                var point1 = PlacePoints(maxDistance, memberSprite.RadarMember.Bearing + 80,
                                    multiplierValue);
                                var move1 = new CCMoveTo(0.1f, point1);

                                var point2 = PlacePoints(memberSprite.RadarMember.Distance,
                                    memberSprite.RadarMember.Bearing + 60,
                                    multiplierValue);
                                var move2 = new CCMoveTo(0.1f, point2);

                                var point3 = PlacePoints(memberSprite.RadarMember.Distance,
                                    memberSprite.RadarMember.Bearing + 40,
                                    multiplierValue);
                                var move3 = new CCMoveTo(0.1f, point3);

                                var point4 = PlacePoints(memberSprite.RadarMember.Distance,
                                    memberSprite.RadarMember.Bearing + 20,
                                    multiplierValue);
                                var move4 = new CCMoveTo(0.1f, point4);

                                var finalPoint =
                                    PlacePoints(memberSprite.RadarMember.Distance, memberSprite.RadarMember.Bearing,
                                        multiplierValue);
                                // The last leg takes MOVE_TIME_MEMBER; the middle legs take 0.1 s
                                // each.
                                var finalAction = new CCMoveTo(GameCoefficients.MOVE_TIME_MEMBER, finalPoint);

                                // Earlier moves are stopped so they do not fight the new sequence.
                                memberSprite.StopAllActions();

                                var anim = new CCSequence(
                                    move0,
                                    show,
                                    move1,
                                    move2,
                                    move3,
                                    move4,
                                    finalAction);
                                memberSprite.RunAction(anim);
                            }
                            else
                            {
                                // apparition anim/sans anim
                                var finalPoint =
                                     PlacePoints(memberSprite.RadarMember.Distance, memberSprite.RadarMember.Bearing, 
                                        multiplierValue);
                                var finalAction = new CCMoveTo(GameCoefficients.MOVE_TIME_MEMBER, finalPoint);
                                // Without animation, the move uses the zero-time value, so the
                                // sprite reaches its point at once.
                                if(!requiresAnim)
                                {
                                    finalAction = new CCMoveTo(GameCoefficients.MOVE_TIME_MEMBER_ZERO, finalPoint);
                                }
                                var anim = new CCSequence(
                                    show,
                                    finalAction);
                                memberSprite.RunAction(anim);
                            }
                            // Kept sprites are flagged visible again, so collision and touch
                            // checks include them.
                            memberSprite.IsRemoved = false;
                        }
                        else
                        {
                            // Only sprites that are still visible are animated out; sprites that
                            // are already hidden just keep the flag.
                            if (!memberSprite.IsRemoved)
                            {
                                memberSprite.StopAllActions();
                                // Points on the outer circle from GetOutSidePoints let the sprite
                                // swing around outside the radar as it leaves.
                                var point1 = GetOutSidePoints(memberSprite.RadarMember.Bearing + 20);
                                var move1 = new CCMoveTo(0.05f, point1);

                                var point2 = GetOutSidePoints(memberSprite.RadarMember.Bearing + 40);
                                var move2 = new CCMoveTo(0.05f, point2);

                                var point3 = GetOutSidePoints(memberSprite.RadarMember.Bearing + 60);
                                var move3 = new CCMoveTo(0.05f, point3);

                                var point4 = GetOutSidePoints(memberSprite.RadarMember.Bearing + 80);
                                var move4 = new CCMoveTo(0.05f, point4);
                                
                                // With the new scale, maxDistance maps to the rim, so the leaving
                                // sprite first slides out to the rim on its own bearing.
                                var finalPoint = PlacePoints(maxDistance, memberSprite.RadarMember.Bearing,
                                    multiplierValue);
                                var finalAction = new CCMoveTo(GameCoefficients.MOVE_TIME_MEMBER, finalPoint);

                                var hide = new CCHide();
                                // The animated exit goes to the rim, sweeps around the outer
                                // circle in 20-degree steps, and then hides.
                                if (requiresAnim)
                                {
                                    var anim = new CCSequence(
                                        finalAction,
                                        move1,
                                        move2,
                                        move3,
                                        move4,
                                        hide);
                                    memberSprite.RunAction(anim);
                                }
                                else
                                {
                                    var anim = new CCSequence(
                                        hide,
                                        finalAction,
                                        move4);

                                    // The node runs these in order: it hides first, then moves to
                                    // the rim and to the bearing + 80 outer point while invisible,
                                    // ending where the animated exit would leave it.
                                    memberSprite.RunActions(
                                     hide,
                                     finalAction,
                                     move4);
                                }
                            }
                            // Hidden sprites stay in the list and as children, so a later filter
                            // can bring them back with the arc-in animation.
                            memberSprite.IsRemoved = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "FilterMembersAction", errorMessage);
            }
            finally
            {
                m_Semaphore.Release();
            }
        }
        #endregion


        /// <summary>
        /// Returns a point on a circle that fits inside the radar view, at the given bearing, using
        /// the same axis mapping as PlacePoints.
        /// </summary>
        private CCPoint GetOutSidePoints(double bearingAngle)
        {
            // Half the smaller side keeps the circle inside the view. For example, an 800x700 view
            // gives 350.
            var distance = Math.Min(GameCoefficients.RADAR_VIEW_WIDTH, GameCoefficients.RADAR_VIEW_HEIGHT) / 2f;
            var radarMember = new MemberSprite("member_icon.png");
            // Half the member icon width is subtracted so the whole icon stays inside. For
            // example, a 40-point icon gives 350 - 20 = 330.
            distance = distance - radarMember.ContentSize.Width / 2f;

            CCPoint finalPosition;

            var bearing = (float)bearingAngle * GameCoefficients.BEARING_ANGLE_DIRECTION;

            var angleInRadians = bearing * (Math.PI / 180);
            var cosine = Math.Cos(angleInRadians);
            var sine = Math.Sin(angleInRadians);

            finalPosition.X = m_Origin.X + (float)(distance * sine);
            finalPosition.Y = m_Origin.Y + (float)(distance * cosine);

            return finalPosition;
        }

        /// <summary>
        /// The rotation is set at once; RotateRadarAction animates the dog instead.
        /// </summary>
        public void RotateCenterDog(float degree)
        {
            m_CenterDog.Rotation = degree;
        }

        /// <summary>
        /// The selection list is rebuilt from the given members. Previously highlighted sprites
        /// that are not in the list keep their highlight.
        /// </summary>
        public void SetSelectedMembers(List<RadarMember> members)
        {
            m_MembersSelected = new List<MemberSprite>();

            foreach (var member in members)
            {
                // Members are matched by UserId, and the first matching sprite is used; a member
                // without a sprite is skipped.
                var result = m_ListRadarMemberSprites.Where(
                    m =>
                        m.RadarMember.UserId.Equals(member.UserId)).ToList();

                var memberSprite = result.Count > 0 ? result[0] : null;

                if (memberSprite != null)
                {
                    memberSprite.Texture =
                         CCTextureCache.SharedTextureCache.AddImage(
                             GameUtils.GetImageIconForGender(
                                 memberSprite.RadarMember.Gender, true));
                    // The same selected state as a tap: selected icon, touched flag and collide
                    // scale.
                    memberSprite.IsTouched = true;
                    memberSprite.Scale = GameCoefficients.SCALE_VALUE_MEMBER_COLLIDE;

                    m_MembersSelected.Add(memberSprite);
                }
            }
        }

        public async Task RotateRadar(double degree)
        {
            // The degree value is cast to float and captured, because CCCallFunc takes no
            // arguments.
            Action rotateAction = () => RotateRadarAction((float)degree);

            var action = new CCSequence(new CCCallFunc(rotateAction));
            if (action != null)
            {
                await RunActionAsync(action);
            }
        }

        public async void RotateRadarAction(float degree)
        {
            try
            {
                // The semaphore covers only the starting of the two rotations; it is released once
                // they start, not when they finish.
                await m_SemaphoreForRadarRotationActions.WaitAsync();
                var rotate = new CCRotateTo(0.5f, degree);

                // The dog turns to the opposite angle over the same 0.5 s, so its net rotation is
                // zero while its parent carries the compass rotation.
                var rotate_center = new CCRotateTo(0.5f, -degree);
                CompassGameLayer.GetCompass().RunAction(rotate);
                m_CenterDog.RunAction(rotate_center);
            }
            catch (Exception e)
            {
                string errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "RotateRadar", errorMessage);
            }
            finally
            {
                m_SemaphoreForRadarRotationActions.Release();
            }
        }

        #region Activate/Deactivate Radar

        /// <summary>
        ///     Hiding Radar Sweep
        /// </summary>
        private void HideRadarSweep()
        {
            // Only the opacity changes; StopSweepAnimation must be called separately to stop the
            // rotation.
            m_Sweep.Opacity = GameCoefficients.OPACITY_ZERO;
        }

        /// <summary>
        ///     Showing Radar Sweep
        /// </summary>
        private void ShowRadarSweep()
        {
            m_Sweep.Opacity = GameCoefficients.DEFAULT_OPACITY_SWEEP;
        }

        public void DeactivateRadar()
        {
            var seq = new CCSequence(new CCCallFunc(DeactivateRadarAction));
            RunAction(seq);
        }

        /// <summary>
        /// The sweep stops and hides, the sprites are removed, the dog switches to its disabled
        /// texture, and collision checks stop. RemoveAllMembers and DeactivateCenterDog each queue
        /// their own actions, so those finish in a later action update.
        /// </summary>
        private void DeactivateRadarAction()
        {
            StopSweepAnimation();
            HideRadarSweep();
            // The returned task is not awaited; the removal runs through its own queued action.
            RemoveAllMembers();
            DeactivateCenterDog();
            // Once unscheduled, PerformCollision stops running, so no pulses happen while
            // deactivated.
            Unschedule(PerformCollision);
        }

        public void ActivateRadar()
        {
            var seq = new CCSequence(new CCCallFunc(ActivateRadarAction));
            RunAction(seq);
        }

        /// <summary>
        /// Members are not restored here; sprites come back only when SetMembersListSize runs again
        /// after the removal.
        /// </summary>
        private void ActivateRadarAction()
        {
            // StartSweepRotate also restores the lower-right anchor.
            StartSweepRotate();
            ShowRadarSweep();
            ActivateCenterDog();
            // If PerformCollision is already scheduled, scheduling it again reschedules the same
            // callback.
            Schedule(PerformCollision);
        }

        private void ActivateCenterDog()
        {
            var seq = new CCSequence(new CCCallFunc(ActivateCenterDogAction));
            RunAction(seq);
        }

        private void DeactivateCenterDog()
        {
            var seq = new CCSequence(new CCCallFunc(DeactivateCenterDogAction));
            RunAction(seq);
        }

        /// <summary>
        /// Restores the normal dog texture from the shared texture cache.
        /// </summary>
        public void ActivateCenterDogAction()
        {
            try
            {
                m_CenterDog.Texture = CCTextureCache.SharedTextureCache.AddImage("center_dog.png");
            }
            catch (Exception e)
            {
                var errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "ActivateCenterDogAction", errorMessage);
            }
        }

        public void DeactivateCenterDogAction()
        {
            try
            {
                // The dog's pulse is stopped before the disabled texture is set, so a deactivated
                // dog does not animate.
                m_CenterDog.StopAllActions();
                m_CenterDog.Texture = CCTextureCache.SharedTextureCache.AddImage("center_dog_disabled.png");
            }
            catch (Exception e)
            {
                var errorMessage = e != null && e.Message != null ? e.Message : string.Empty;
                m_ActionTouchListener.ShowErrorLog(TAG, "DeactivateCenterDogAction", errorMessage);
            }
        }

        /// <summary>
        /// A tap counts as a click on the dog when a square next to the touch meets the dog's world
        /// box.
        /// </summary>
        private void CheckCenterDogClick()
        {
            // The square is offset by its full size, not half, so the touch point is its
            // upper-right corner. For example, a 40-pixel area at (200,300) gives the rect
            // (160,260,40,40).
            var actualX = (int)m_TouchEndLocation.X - m_TouchAreaWidthHeightInDp;
            var actualY = (int)m_TouchEndLocation.Y - m_TouchAreaWidthHeightInDp;

            CCRect touchArea = new CCRect(actualX, actualY, m_TouchAreaWidthHeightInDp, m_TouchAreaWidthHeightInDp);

            bool isClicked = m_CenterDog.BoundingBoxTransformedToWorld.IntersectsRect(touchArea);
            if (isClicked)
            {
                // The callback decides how to activate; this method only reports the click.
                m_ActionTouchListener.ActivateRadar();
            }
        }

        #endregion

        /// <summary>
        /// Returns the straight-line distance between the two points, converted the same way as the
        /// click threshold.
        /// </summary>
        private float CalculateTouchDistanceForClick(float x1, float y1, float x2, float y2)
        {
            var xDiff = x1 - x2;
            var yDiff = y1 - y2;

            // For example, a start of (100,100) and an end of (103,104) give sqrt(9+16) = 5.
            var pixelValue = (float)Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
            // The distance is truncated to an int before conversion, so fractions of a pixel are
            // dropped.
            return m_ActionTouchListener.ConvertPixelForDevice((int)pixelValue);
        }
    }
}
