// Stand-in for UnityEngine's ParticleSystem, Renderer and Material (engine not available here): they hold values.
namespace UnityEngine
{
	public class Material : Object
	{
		public int renderQueue = 3000;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool isPlaying = true;

		public void Stop() { isPlaying = false; }
	}
}
