// Stand-in for the renderer's post-processing stack (UnityEngine.PostProcessing): only the
// vignette's settings, which nothing draws.
namespace UnityEngine.PostProcessing {
	public class PostProcessingBehaviour : MonoBehaviour {
		public PostProcessingProfile profile;
	}

	public class PostProcessingProfile : ScriptableObject {
		public VignetteModel vignette = new VignetteModel();
	}

	public class VignetteModel {
		public Settings settings;

		public struct Settings {
			public float intensity;
			public Vector2 center;
			public bool rounded;
		}
	}
}
