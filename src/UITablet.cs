using UnityEngine;

/// <summary>
/// 타블렛에서 너무 커보이는 글씨와 메뉴 영역 등을 flexable하게 추아가기 위한 스크립트
/// </summary>
public class UITablet : MonoBehaviour {

    /// <summary>
    /// 타블렛시 서재(뒷배경) 확 커지기 때문에 
    /// 일부 배경그림이 보이도록 조절하는데 쓰이는 상수(768)
    /// UILayout 스크립트에서 참조하기때문에 변경 불가
    /// </summary>
    public const int screenHeight = 768;
	
    /// <summary>
    /// 배경그림이 얼마만큼 보여지는 지 강도를 조절하는 
    /// </summary>
    public static float scaleSize = 2f / 3f;

	/// <summary>
	/// 타블렛 화면비이면 true 리턴
	/// </summary>
	/// <returns></returns>
	public static bool IsTablet()
	{
        // Height over width at or above 0.75: 1024x768 counts as a tablet, 1920x1080 (0.5625) does
        // not.
        return (((float)Screen.height / (float)Screen.width) >= (3f / 4f));
	}
	
	/// <summary>
	/// 서재(뒷배경)이 타블렛인 경우 화면보다 좀 더 나오도록 peanel 크기를 변경한다.
	/// </summary>
	/// <param name="gameObject"></param>
	public static void ChangePanelSize(GameObject gameObject)
	{
		if(IsTablet())
		{
            Vector4 baseRegion;
            UIPanel backPanel = gameObject.GetComponent<UIPanel>();
            baseRegion = backPanel.baseClipRegion;
            // Width keeps the screen ratio at height 768, then grows by 1/scaleSize: 1024x768
            // gives 1536 by 1152.
            baseRegion.z = (((float)screenHeight * Screen.width)/Screen.height) / scaleSize;
            baseRegion.w = screenHeight / scaleSize;
            backPanel.baseClipRegion = baseRegion;
		}
	}
	
    void Awake()
    {//서재(뒷배경)이 타블렛 사이즈면 확대
        if (IsTablet())
        {
            // With scaleSize 2/3 this sets 1.5.
            GetComponent<Camera>().orthographicSize = 1f / scaleSize;
        }
    }
}
