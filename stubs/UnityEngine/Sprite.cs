// Stand-in for the Unity engine (UnityEngine): Sprite and Material, assets known by their name.
namespace UnityEngine {
	public class Sprite : Object { }

	public class Material : Object { }
}
