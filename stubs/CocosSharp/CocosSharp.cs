// Stand-in for the CocosSharp game engine (Android): plain signatures so the radar game runs (its view reports it was created once it stands in the window); the engine is not rebuilt.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;

namespace CocosSharp
{
    public struct CCPoint
    {
        public float X;
        public float Y;
        public CCPoint(float x, float y) { X = x; Y = y; }
        public static CCPoint AnchorMiddle => new CCPoint(0.5f, 0.5f);
        public static CCPoint AnchorLowerRight => new CCPoint(1f, 0f);
    }

    public struct CCSize
    {
        public float Width;
        public float Height;
        public CCSize(float width, float height) { Width = width; Height = height; }
    }

    public struct CCSizeI
    {
        public int Width;
        public int Height;
        public CCSizeI(int width, int height) { Width = width; Height = height; }
    }

    public struct CCRect
    {
        /// <summary>
        /// The arguments are dropped here, unlike CocosSharp, which keeps the origin and size.
        /// </summary>
        public CCRect(float x, float y, float width, float height) { }
        /// <summary>
        /// Always false in this stub, unlike CocosSharp, which tests whether the two rectangles
        /// overlap.
        /// </summary>
        public bool IntersectsRect(CCRect rect) => false;
    }

    public enum CCViewResolutionPolicy { NoBorder = 1 }

    public class CCActionState { }

    public abstract class CCAction { }

    public abstract class CCFiniteTimeAction : CCAction { }

    public class CCActionInstant : CCFiniteTimeAction { }
    public class CCShow : CCActionInstant { }
    public class CCHide : CCActionInstant { }

    public class CCCallFunc : CCActionInstant { public CCCallFunc(Action selector) { } }

    public class CCCallFuncN : CCActionInstant { public CCCallFuncN(Action<CCNode> selector) { } }

    public class CCMoveTo : CCFiniteTimeAction { public CCMoveTo(float duration, CCPoint position) { } }

    public class CCRotateTo : CCFiniteTimeAction { public CCRotateTo(float duration, float deltaAngle) { } }

    public class CCRotateBy : CCFiniteTimeAction { public CCRotateBy(float duration, float deltaAngle) { } }

    public class CCScaleTo : CCFiniteTimeAction { public CCScaleTo(float duration, float scale) { } }

    public class CCSequence : CCFiniteTimeAction { public CCSequence(params CCFiniteTimeAction[] actions) { } }

    public class CCRepeatForever : CCFiniteTimeAction { public CCRepeatForever(CCFiniteTimeAction action) { } }

    public class CCSpeed : CCAction { public CCSpeed(CCAction action, float speed) { } }

    public class CCEvent { }

    public abstract class CCEventListener { }

    public class CCEventListenerTouchOneByOne : CCEventListener
    {
        public Func<CCTouch, CCEvent, bool> OnTouchBegan { get; set; }
        public Action<CCTouch, CCEvent> OnTouchEnded { get; set; }
    }

    public class CCEventListenerTouchAllAtOnce : CCEventListener
    {
        public Action<List<CCTouch>, CCEvent> OnTouchesBegan { get; set; }
        public Action<List<CCTouch>, CCEvent> OnTouchesMoved { get; set; }
        public Action<List<CCTouch>, CCEvent> OnTouchesEnded { get; set; }
    }

    public class CCTouch
    {
        /// <summary>
        /// Each location is (0, 0) in this stub; CocosSharp gives the touch's position.
        /// </summary>
        public CCPoint Location => default;
        public CCPoint LocationOnScreen => default;
        public CCPoint PreviousLocation => default;
        public CCPoint StartLocation => default;
    }

    public class CCTexture2D { }

    public class CCTextureCache
    {
        /// <summary>
        /// Null in this stub, where CocosSharp gives the shared texture cache.
        /// </summary>
        public static CCTextureCache SharedTextureCache => null;
        public CCTexture2D AddImage(string fileimage) => null;
    }

    public class CCNode
    {
        public CCNode() { }
        public virtual byte Opacity { get; set; }
        public virtual float PositionX { get; set; }
        public virtual float PositionY { get; set; }
        public virtual float Scale { get; set; }
        public virtual float Rotation { get; set; }
        public virtual CCPoint AnchorPoint { get; set; }
        public virtual CCSize ContentSize { get; set; }
        public virtual bool IgnoreAnchorPointForPosition { get; set; }
        public CCRect BoundingBox => default;
        public CCRect BoundingBoxTransformedToParent => default;
        public CCRect BoundingBoxTransformedToWorld => default;
        public void AddChild(CCNode child, int localZOrder = 0) { }
        public void RemoveChild(CCNode child, bool cleanup = true) { }
        public void AddEventListener(CCEventListener listener) { }
        /// <summary>
        /// Actions never run here and the state is null; CocosSharp runs the action on the node.
        /// </summary>
        public CCActionState RunAction(CCAction action) => null;
        public void RunActions(params CCFiniteTimeAction[] actions) { }
        /// <summary>
        /// Completes at once, whereas CocosSharp completes when the action ends.
        /// </summary>
        public Task RunActionAsync(CCFiniteTimeAction action) => Task.CompletedTask;
        public Task RunActionsAsync(params CCFiniteTimeAction[] actions) => Task.CompletedTask;
        public CCActionState RepeatForever(params CCFiniteTimeAction[] actions) => null;
        public void AddAction(CCAction action, bool paused = false) { }
        public void StopAllActions() { }
        public void Schedule(Action<float> selector) { }
        public void Unschedule(Action<float> selector) { }
    }

    public class CCSprite : CCNode
    {
        /// <summary>
        /// The file name is ignored; CocosSharp loads that image as the sprite's texture.
        /// </summary>
        public CCSprite(string fileName) { }
        public CCTexture2D Texture { get; set; }
    }

    public class CCLayer : CCNode { public CCLayer() { } }

    public class CCScene : CCNode
    {
        public CCScene(CCGameView gameView) { }
        public void AddLayer(CCLayer layer, int zOrder = 0, int tag = 0) { }
    }

    public class CCDirector { public void RunWithScene(CCScene scene) { } }

    public class CCContentManager { public List<string> SearchPaths { get; } = new List<string>(); }

    public class CCGameView : OpenTK.Platform.Android.AndroidGameView
    {
        public CCGameView(Context context) : base(context) { }
        public CCSizeI ViewSize => default;
        public CCSizeI DesignResolution { get; set; }
        public CCViewResolutionPolicy ResolutionPolicy { get; set; }
        public bool TouchEnabled { get; set; }
        public CCContentManager ContentManager { get; } = new CCContentManager();
        public CCDirector Director { get; } = new CCDirector();
        public event EventHandler ViewCreated;
        // The game's surface is made once the view stands in the window.
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            ViewCreated?.Invoke(this, EventArgs.Empty);
        }
    }
}
