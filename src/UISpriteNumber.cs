/*
 * Draws a non-negative integer as one digit sprite per array element, with digit names from ten
 * serialized fields, and can count it toward a target over time. Start assigns the atlas and
 * builds the name table that SetNumber needs. Each Update either advances a tween begun by
 * TweenNumberTo or redraws after number is changed from outside.
 */
using UnityEngine;

public class UISpriteNumber : MonoBehaviour {
    public UISprite[] sprites;
    public bool pixelSnap = true;

    [HideInInspector][SerializeField] private UIAtlas mAtlas;
    private string[] mSpriteNames;
    [HideInInspector][SerializeField] private string mSpriteName0;
    [HideInInspector][SerializeField] private string mSpriteName1;
    [HideInInspector][SerializeField] private string mSpriteName2;
    [HideInInspector][SerializeField] private string mSpriteName3;
    [HideInInspector][SerializeField] private string mSpriteName4;
    [HideInInspector][SerializeField] private string mSpriteName5;
    [HideInInspector][SerializeField] private string mSpriteName6;
    [HideInInspector][SerializeField] private string mSpriteName7;
    [HideInInspector][SerializeField] private string mSpriteName8;
    [HideInInspector][SerializeField] private string mSpriteName9;

    public int number;
    /// <summary>
    /// Value last drawn by SetNumber, so Update redraws only after number changes.
    /// </summary>
    private int mPrevNumber;

    private int mToValue;
    private float mToDeltaValue;
    private float mToTime;
    private System.Action mOnFinishedToValue;
    private bool mSkipTween;

    private bool mIsDisable;
    public string disablePrefix;
    public bool IsDisable
    {
        set
        {
            // Redraws only on a real change, adding or removing disablePrefix on every digit name.
            if (value != mIsDisable)
            {
                mIsDisable = value;
                SetNumber();
            }
        }
        get
        {
            return mIsDisable;
        }
    }

    void Start()
    {
        foreach (UISprite spr in sprites)
        {
            spr.atlas = mAtlas;
        }

        mSpriteNames = new string[]{
                mSpriteName0, mSpriteName1, 
                mSpriteName2, mSpriteName3, 
                mSpriteName4, mSpriteName5, 
                mSpriteName6, mSpriteName7, 
                mSpriteName8, mSpriteName9
        };
        SetNumber();
    }

    void Update()
    {
        if(mToTime > 0 || mSkipTween)
        {
            // A skipped tween, or one of no time, ends on this frame.
            if (mSkipTween)
            {
                number = mToValue;
                mToTime = 0;
                mSkipTween = false;
            }
            else
            {
                float deltaTime = Time.deltaTime;
                // Moves linearly toward the target: going from 0 to 100 over 2 seconds gives a
                // rate of 50, so a 0.5 second frame gives floor(100 - 50 * 1.5) = 25.
                number = Mathf.FloorToInt(mToValue - (mToDeltaValue * (mToTime - deltaTime)));
                mToTime -= deltaTime; 
            }

            // The exact target replaces the rounded value before drawing, and the callback is
            // cleared so it runs once.
            if(mToTime <= 0)
			{
				number = mToValue;
                SetNumber();
                if (mOnFinishedToValue != null) 
                {
                    mOnFinishedToValue();
                    mOnFinishedToValue = null;
                }
				return;
			}
        }

        if (number != mPrevNumber)
        {
            SetNumber();
        }
    }

    void SetNumber()
    {
        int tempNumber = number;
        if (tempNumber < 0)
            tempNumber = 0;

        for(int i=0; i<sprites.Length; i++)
        {
            // Returns before changing any sprite if Start has not built the name table yet.
            if (null == mSpriteNames || mSpriteNames.Length <= tempNumber % 10)
                return;
            
            // Digits fill from the last sprite backward, ones first: 42 on three sprites draws 0,
            // 4, 2, so unused places show zero and digits beyond the sprite count are dropped.
            sprites[sprites.Length - i - 1].spriteName = mSpriteNames[tempNumber % 10];
            
			if (mIsDisable)
			{
				sprites[sprites.Length - i - 1].spriteName = disablePrefix + sprites[sprites.Length - i - 1].spriteName;
			}

            if(pixelSnap)
            {
                sprites[sprites.Length - i - 1].MakePixelPerfect();
            }

            tempNumber /= 10;
        }
        mPrevNumber = number;
    }

    public void TweenNumberTo(int toValue, float time, System.Action callback = null)
    {
        mToValue = toValue;
        mToTime = time;
        mOnFinishedToValue = callback;
        mSkipTween = time <= 0;
        // Rate in units per second; a time of zero or less takes the skip path in Update, which
        // never reads it.
        mToDeltaValue = (mToValue - number) / mToTime;
    }

    public void SkipTween()
    {
        // Only a running tween is skipped, so a late skip does not end the next one at once.
        if (mToTime > 0)
        {
            mSkipTween = true;
        }
    }
}
