// Stand-in for Unity's scene loading (UnityEngine.SceneManagement). Not Unity's code.
namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// The game has one scene: at the next frame every object is destroyed and the scene built again.
		public static void LoadSceneAsync (int sceneBuildIndex) { Engine.reload = true; }
	}
}
