// Stand-in for Unity's scene manager: the host registers one builder for each build index, and a
// load takes effect at the next frame, when the old scene's objects go and the builder makes the
// new scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		internal static int pending = -1;
		static int active = -1;

		public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

		public static Scene GetActiveScene() => new Scene { buildIndex = active };

		internal static void Load()
		{
			Engine.objects.Clear();
			Engine.routines.Clear();
			Engine.started = false;
			active = pending;
			pending = -1;
			builders[active]();
			Engine.Awaken();
		}
	}
}
