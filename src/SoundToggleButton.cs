using UnityEngine;

/// <summary>
/// 음소거 버튼
/// </summary>
public class SoundToggleButton : MonoBehaviour {

    // 볼륨값 (1 = 소리 있음, 0=소리 없음)
	private float mAudioVolume;

    /// <summary>
    /// Restores the saved volume (1 when nothing is saved) and applies it at start, so the toggle
    /// and the listener agree.
    /// </summary>
    private void Awake()
    {
        // 저장된 볼륨값 로딩
        mAudioVolume = PlayerPrefs.GetFloat("Audio.Volume", 1);
        
        // 토글버튼의 찍힘 상태 초기화
        UIToggle Toggle = this.GetComponent<UIToggle>();
        // Any saved value above zero shows the toggle as on.
        Toggle.value = mAudioVolume > 0;

        // 볼륨값 적용
        Execute();
    }

    public void OnTap()
    {
        // 토글 상태에 따라 볼륨값 변경
        UIToggle Toggle = this.GetComponent<UIToggle>();
        // A tap only ever stores 1 or 0, never a partial volume.
        mAudioVolume = Toggle.value ? 1 : 0;
        Execute();
    }

    void Execute()
    {
        // 현재 볼륨값 저장 (앱종료시에도 저장됨)
        PlayerPrefs.SetFloat("Audio.Volume", mAudioVolume);

        // 전체 볼륨에 볼륨값 적용
        AudioListener.volume = mAudioVolume;
    }
}
