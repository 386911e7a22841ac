/*
 * Groups the game's two scene names as compile-time string constants.
 */
namespace Pelrevel.Roulette2D.Constants
{
	public static class Scenes
	{
		public const string GameScene = "GameScene";
		public const string MainMenuScene = "MainMenu";
	}
}
