// Stand-in for the Unity engine (UnityEngine): Canvas, only switched on and off.
namespace UnityEngine {
	public class Canvas : Behaviour { }
}
