/*
 * Asset loaded on first use that holds the prefabs for stage select and equipment list items. Each
 * Create method instantiates a prefab, binds its data, gives it a three-digit name, and places it
 * under the parent at the local origin with unit scale.
 */
using UnityEngine;

public class TitleResource : ScriptableObject {
	private static TitleResource mInstance;
	public static TitleResource Instance {
		get {
			if (mInstance == null) {
				mInstance = Resources.Load<TitleResource>("TitleResource");
			}
			return mInstance;
		}
	}

	[SerializeField]
	private GameObject stageSelectItemPrefab;
	[SerializeField]
	private GameObject equipmentItemPrefab;

	public StageSelectItem CreateStageSelectItem(Transform parent, Stage stage) {
		var obj = (GameObject)Instantiate(stageSelectItemPrefab);
		var result = obj.GetComponent<StageSelectItem>();
		result.SetStage(stage);
		// Ids are grouped in fives and reversed within each group. Id 1 gives 0*10+5=5 ("005"), id
		// 5 gives 1 ("001"), id 6 gives 10+0=10 ("010"), and id 7 gives 10-1=9 ("009").
		int sortOrder = (stage.id - 1) / 5 * 10 + (6 - stage.id);
		result.name = string.Format ("{0:D3}", sortOrder);
		result.transform.parent = parent;
		result.transform.localScale = Vector3.one;
		result.transform.localPosition = Vector3.zero;

		return result;
	}

	public EquipmentItem CreateEquipmentItem(int id, Transform parent, Equipment equipment) {
		var obj = (GameObject)Instantiate(equipmentItemPrefab);
		var result = obj.GetComponent<EquipmentItem>();
		result.SetEquipment(equipment);
		result.name = string.Format ("{0:D3}", id);
		result.transform.parent = parent;
		result.transform.localScale = Vector3.one;
		result.transform.localPosition = Vector3.zero;

		return result;
	}
}
