/*
 * Sets each sprite in an array to an on or off sprite name, following a parallel list of flags.
 * Start gives every sprite the stored atlas. After that, each flag change, whether from the
 * inspector or from SetActive, rewrites the names.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpriteArray : MonoBehaviour {
    public UISprite[] sprites;

    [HideInInspector][SerializeField] private UIAtlas mAtlas;
    [HideInInspector][SerializeField] private string mActiveSpriteName;
    [HideInInspector][SerializeField] private string mInactiveSpriteName;

    [SerializeField] private List<bool> actives;

    void Start()
    {
        foreach(UISprite spr in sprites)
        {
            spr.atlas = mAtlas;
        }

        UpdateData();
    }

    void OnValidate()
    {
        UpdateData();
    }

    void UpdateData()
    {
        if (null == actives)
            return;
        
        for(int i=0; i<actives.Count; i++)
        {
            if(actives[i])
            {
                sprites[i].spriteName = mActiveSpriteName;
            }
            else
            {
                sprites[i].spriteName = mInactiveSpriteName;
            }
        }
    }

    public void SetActive(int idx, bool isActive)
    {
        actives[idx] = isActive;
        UpdateData();
    }

    public void SetActive(int bitNumber)
    {
        for (int i = 0; i < actives.Count; i++)
        {
            int bitMask = 1 << i;
            // Bit i sets flag i: for example, 5 (binary 101) turns flags 0 and 2 on and every
            // other listed flag off.
            actives[i] = (bitNumber & bitMask) == bitMask;
        }
        UpdateData();
    }
}
