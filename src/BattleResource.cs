/*
 * Asset-held factory for battle visuals, loaded from Resources and reached through Instance. Each
 * Create method instantiates one prefab. Most parent the copy under
 * Battle.Instance.DisposableObject, the heal and buff effects attach to a given parent, and the
 * cell overlay is returned unparented for the caller to place.
 */
using UnityEngine;

public class BattleResource :ScriptableObject {

	private static BattleResource mInstance;
	/// <summary>
	/// Loads the asset named BattleResource from a Resources folder on first use. If none is found,
	/// the field stays null and the load is tried again on the next access.
	/// </summary>
	public static BattleResource Instance {
		get {
			if(mInstance == null) {
				mInstance = Resources.Load<BattleResource>("BattleResource");
			}
			return mInstance;
		}
	}
	
	[SerializeField] private GameObject damagePrefab;
	[SerializeField] private GameObject criticalEffectPrefab;
	
    [SerializeField] private GameObject cellOverlayPrefab;
    [SerializeField] private GameObject cellMagicEffectPrefab;
    [SerializeField] private GameObject healEffectPrefab;
	[SerializeField] private GameObject buffEffectPrefab;
	
	[SerializeField] private GameObject destroyEffectPrefab;
	[SerializeField] private GameObject bossDestroyEffectPrefab;
	[SerializeField] private GameObject[] slashEffectPrefabs;
	
	public GameObject sleepCountPrefab;
	public GameObject unitLifeGaugePrefab;
	
	///リソースをPrefabから生成
    public void CreateCriticalLabel(Unit unit) {
        GameObject obj = (GameObject)Instantiate(criticalEffectPrefab, unit.pivot.transform.position, Quaternion.identity);
        obj.transform.localScale = Vector3.one;
        // Scheduling destruction one second ahead removes the label without any caller having to
        // track it.
        Destroy(obj, 1.0f);
        obj.transform.parent = Battle.Instance.DisposableObject.transform;
    }

	public void CreateDamageNumber(Unit unit, int number, bool success) {
        // Numbers appear at the renderer's position, not at the pivot the critical label uses.
        // They are white, and the success flag decides between digits and a miss mark.
        GameObject obj = (GameObject)Instantiate(damagePrefab, unit.Renderer.transform.position, Quaternion.identity);
        obj.transform.localScale = Vector3.one;
        DamageNumber damageNumber = obj.GetComponent<DamageNumber>();
        damageNumber.Set(number, new Color(1, 1, 1), success);
        Destroy(obj, 1.0f);
        obj.transform.parent = Battle.Instance.DisposableObject.transform;
    }
	
	/// <summary>
	/// Unlike the label and number, this object gets no timed Destroy here, so it stays until
	/// something else removes it or its parent.
	/// </summary>
	public void CreateDestroyEffect(Vector3 position) {
        GameObject obj = (GameObject)Instantiate(destroyEffectPrefab, position, Quaternion.identity);
        obj.transform.parent = Battle.Instance.DisposableObject.transform;
    }
	
	public void CreateBossDestroyEffect(Vector3 position) {
        GameObject obj = (GameObject)Instantiate(bossDestroyEffectPrefab, position, Quaternion.identity);
        obj.transform.parent = Battle.Instance.DisposableObject.transform;
    }
	
	public GameObject CreateCellOverlay() {
        GameObject obj = (GameObject)Instantiate(cellOverlayPrefab);
        // Only the z axis is scaled, by Constants.cellAspect; x and y stay 1.
        obj.transform.localScale = new Vector3(1, 1, Constants.cellAspect);
        return obj;
    }
	
    public void CreateCellMagic() {
        GameObject obj = (GameObject)Instantiate(cellMagicEffectPrefab);
        obj.transform.localRotation = cellMagicEffectPrefab.transform.localRotation;
        obj.transform.parent = Battle.Instance.DisposableObject.transform;
    }
	
    public void CreateHealEffect(GameObject parent) {
        GameObject obj = (GameObject)Instantiate(healEffectPrefab);
        // Parenting first makes the zero local position center the effect on the parent and makes
        // the prefab's rotation apply relative to it.
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = healEffectPrefab.transform.localRotation;
    }
	
	public void CreateBuffEffect(GameObject parent) {
        GameObject obj = (GameObject)Instantiate(buffEffectPrefab);
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = buffEffectPrefab.transform.localRotation;
    }
	
	public void CreateSlashEffect(Vector3 position, int rank) {
		// rank indexes slashEffectPrefabs directly, so it must lie between 0 and the array length
		// minus one.
		GameObject obj = (GameObject)Instantiate(slashEffectPrefabs[rank], position, Quaternion.identity);
        obj.transform.parent = Battle.Instance.DisposableObject.transform;
    }
}
