// Stand-in for the engine's standard image effects: imported by the scripts, nothing of it used.
namespace UnityStandardAssets.ImageEffects {
	internal static class ImageEffects {
	}
}
