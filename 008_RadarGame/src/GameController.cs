/*
 * Prepares the CocosSharp view and starts the radar scene. The view size is copied into
 * GameCoefficients and used as the design resolution, and touch and NoBorder scaling are enabled.
 * An image folder is then picked from the listener's density, and a GameScene is run. The
 * coefficients must be set before GameScene is built, because its layers place and size their
 * sprites from them.
 */
using RadarGame.Listener;
using CocosSharp;
using RadarGame.Scenes;

namespace RadarGame
{
	public class GameController
	{
		public static void Initialize(IActionCallbackRadarGame actionTouchListener, CCGameView GameView)
		{
			CCSizeI size = GameView.ViewSize;

			GameCoefficients.RADAR_VIEW_WIDTH = size.Width;
			GameCoefficients.RADAR_VIEW_HEIGHT = size.Height;

			GameView.DesignResolution = new CCSizeI((int)GameCoefficients.RADAR_VIEW_WIDTH,(int)GameCoefficients.RADAR_VIEW_HEIGHT);

			GameView.TouchEnabled = true;
			GameView.ResolutionPolicy = CCViewResolutionPolicy.NoBorder;

			// Low and Medium share the Md folder; a density matching none of these branches adds
			// no density folder, leaving only Bg.
			DensityType density = actionTouchListener.DetermineDensity ();
			if (density == DensityType.Low) {
				GameView.ContentManager.SearchPaths.Add ("Images/Md");
			} else if (density == DensityType.Medium) {
				GameView.ContentManager.SearchPaths.Add ("Images/Md");
			} else if (density == DensityType.High) {
				GameView.ContentManager.SearchPaths.Add ("Images/Hd");
			} else if (density == DensityType.Xhigh) {
				GameView.ContentManager.SearchPaths.Add ("Images/Xhd");
			} else if (density == DensityType.Xxhigh) {
				GameView.ContentManager.SearchPaths.Add ("Images/Xxhd");
			} else if (density == DensityType.Xxxhigh) {
				GameView.ContentManager.SearchPaths.Add ("Images/Xxxhd");
			}
				
			GameView.ContentManager.SearchPaths.Add ("Images/Bg");

			GameScene gameScreen = new GameScene (actionTouchListener, GameView);
			GameView.Director.RunWithScene(gameScreen);
		}
	}
}
