// Stand-in for the Unity engine (UnityEngine): Renderer and SpriteRenderer, which keep what they are given.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		public int sortingLayerID;
		public Material material;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
}
