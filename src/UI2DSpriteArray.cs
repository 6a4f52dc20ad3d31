using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 배열로 지정된 스프라이트간 참조를 손쉽게 하기 위한 클래스
/// </summary>
[ExecuteInEditMode]
public class UI2DSpriteArray : MonoBehaviour {

    /// <summary>
    /// 스프라이트 배열
    /// </summary>
    public UI2DSprite[] sprites;

    /// <summary>
    /// 액티브 상태의 스프라이트 목록
    /// </summary>
    [SerializeField] private Sprite[] activeSprites;

    /// <summary>
    /// 비액티브 상태의 스프라이트 목록
    /// </summary>
    [SerializeField] private Sprite[] inactiveSprites;

    /// <summary>
    /// 본 스프라이트 배열의 한 요소가 Active된 상태인지 배열로 저장
    /// </summary>
    [SerializeField] private List<bool> actives;
	
    /// <summary>
    /// 메소드 호출 초기화
    /// </summary>
    void Start()
    {
        // Applies the serialized states on start; with ExecuteInEditMode this also runs in the
        // editor.
        UpdateData();
    }

    /// <summary>
    /// 스프라이트 이미지를 갱신하는 메소드
    /// </summary>
    void OnValidate()
    {
        UpdateData();
    }

    /// <summary>
    /// 스프라이트 이미지를 최신으로 갱신하는 내부 메소드
    /// </summary>
    void UpdateData()
    {
        // actives이 정의되지 않았으면 종료
        if (null == actives)
            return;

        // 스프라이트 요소 갱신 for문
        for (int i = 0; i < actives.Count; i++)
        {
            // sprites must hold at least actives.Count entries, or this throws.
            if(actives[i])
            {
                // 활성화 상태의 스프라이트 이미지
                sprites[i].sprite2D = GetSprite(i, activeSprites);
            }
            else
            {
                // 비활성화 상태의 스프라이트 이미지
                sprites[i].sprite2D = GetSprite(i, inactiveSprites);
            }
        }
    }

    /// <summary>
    /// An empty array gives null. A single entry is shared by every index. Otherwise idx must be
    /// inside the array.
    /// </summary>
    Sprite GetSprite(int idx, Sprite[] sprites)
    {
        int count = sprites.Length;
        Sprite sprite;
        if (0 == count)
        {
            sprite = null;
        }
        else if (1 == count)
        {
            sprite = sprites[0];
        }
        else
        {
            sprite = sprites[idx];
        }

        return sprite;
    }

    /// <summary>
    /// 유니티 에디터 외에서 Active 상태를 변경하는 경우 쓰는 메소드
    /// </summary>
    /// <param name="idx">변경하고자 하는 스프라이트의 index</param>
    /// <param name="isActive">활성화 상태 여부</param>
    public void SetActive(int idx, bool isActive)
    {
        actives[idx] = isActive;
        // Refreshes every entry, not only idx.
        UpdateData();
    }


    /// <summary>
    /// 다수의 스프라이트의 Active 상태를 변경하는 경우 쓰는 메소드
    /// </summary>
    /// <param name="bitNumber"></param>
    public void SetActive(int bitNumber)
    {
        // Bit i of bitNumber sets actives[i]; 5 (binary 101) activates 0 and 2 and deactivates the
        // rest. Past 31 entries the shift count wraps, so entry 32 reads bit 0 again.
        for (int i = 0; i < actives.Count; i++)
        {
            int bitMask = 1 << i;
            actives[i] = (bitNumber & bitMask) == bitMask;
        }
        UpdateData();
    }
}
