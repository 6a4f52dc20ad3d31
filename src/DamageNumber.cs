/*
 * Shows a damage value as a row of digit sprites under this object, or a miss marker with a sound.
 * Set clears earlier output and then starts one CreateNumber coroutine per digit. Each coroutine
 * waits 0.1 seconds per place before adding a child that holds the digit prefab, so the digits
 * appear from left to right.
 */
using UnityEngine;
using System.Collections;

public class DamageNumber : MonoBehaviour {
	[SerializeField]
	private UI2DSpriteNumberSetting setting;
	[SerializeField]
	private float spriteDistance;
	[SerializeField]
	private float zOffset;
	
	[SerializeField]
	private GameObject prefab;
	[SerializeField]
	private GameObject missPrefab;

	public void Set(int value, Color color, bool success) {
		// Earlier digits, and those still waiting to appear, are removed so a reused object never
		// shows two numbers at once.
		StopAllCoroutines();
		DestroySprites();
		
		if(success) {
			string str = Mathf.Max(value, 0).ToString();
			// For "123" with spriteDistance 1, center is 2 and the digits sit at x = -1, 0 and 1,
			// centered on the object. Each later digit also gets one more unit of z.
			float center = spriteDistance * (str.Length -1);
			for(int i = 0; i < str.Length; i++) {
				// Each character parses to a digit from 0 to 9 and indexes numberSprites, so that
				// array needs at least ten entries.
				StartCoroutine( CreateNumber(setting.numberSprites[int.Parse(str[i].ToString())], new Vector3(i * spriteDistance - center / 2.0f, 0, zOffset + i), 0.1f * i, color));
			}	
		} else {
			GameObject obj = (GameObject)Instantiate(missPrefab);
            obj.transform.parent = this.transform;
			obj.transform.localPosition = new Vector3(0, 0, zOffset);
            
            SoundFXManager.Play("Miss");
		}
	}

	void DestroySprites() {
		foreach(Transform child in transform) {
			Destroy(child.gameObject);
		}
	}
	
	IEnumerator CreateNumber(Sprite sprite, Vector3 localPosition, float delay, Color color) {
		yield return new WaitForSeconds(delay);
		
		GameObject obj = new GameObject("renderer");
		obj.transform.parent = this.transform;
		obj.transform.localPosition = localPosition;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		
		GameObject spriteObject = (GameObject)Instantiate(prefab);
		spriteObject.transform.parent = obj.transform;
		spriteObject.transform.localScale = Vector3.one;
		spriteObject.transform.localRotation = Quaternion.identity;
		
		SpriteRenderer renderer = spriteObject.GetComponent<SpriteRenderer>();
		renderer.sprite = sprite;
		renderer.color = color;
	}
}
