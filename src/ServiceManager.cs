/*
 * Registers itself as the static Instance in Awake. Two seconds after Start it destroys the Camera
 * component on its own object.
 */
using UnityEngine;

public class ServiceManager : MonoBehaviour {

    public static ServiceManager Instance {get; private set; }
	
	void Awake () {
	   Instance = this;
	}

	void Start() {
		Invoke("DestroyDummyCamera", 2f);
	}

	private void DestroyDummyCamera() {
		DestroyObject(GetComponent<Camera>());
	}
}
