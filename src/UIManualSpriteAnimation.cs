using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manual sprite animation. Attach to a sprite and specify a common prefix such as "idle"; the shown frame is picked by Index.
/// Sprites' names MUST end with a number.
/// </summary>

[RequireComponent(typeof(UISprite))]
[AddComponentMenu("NGUI/UI/Manual Sprite Animation")]
[ExecuteInEditMode]
public class UIManualSpriteAnimation : MonoBehaviour
{
    #region Members

    private List<string> SpriteNames = new List<string>();
    private UISprite mSprite;
    public float Index;

    [HideInInspector]
    [SerializeField]
    private string mPrefix = "";
    private int _currentIndex;

    #endregion

    #region PublicAccessors

    public int frames
    {
        get
        {
            return SpriteNames.Count;
        }
    }

    /// <summary>
    /// Sprites' prefix. Sprites must end with a number.
    /// </summary>

    public string namePrefix
    {
        get
        {
            return mPrefix;
        }
        set
        {
            // The atlas is rescanned only when the prefix actually changes.
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
                // The next Update shows the new prefix's frame even if Index stays the same.
                _currentIndex = -1;
            }
        }
    }

    #endregion

    #region OtherMethods

    void Start () 
    {
        RebuildSpriteList();
        // Sync with Index so the first Update does not swap the sprite unless Index has changed.
        _currentIndex = (int)Index;
    }
    
    void Update()
    {
        // An Index outside the frames leaves the shown frame as it is.
        if (_currentIndex != (int)Index && (int)Index >= 0 && (int)Index < SpriteNames.Count)
        {
            _currentIndex = (int)Index;
            // Index is truncated toward zero, so 2.9 shows frame 2.
            mSprite.spriteName = SpriteNames[_currentIndex];
            mSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Rebuild the sprite list first.
    /// </summary>

    void RebuildSpriteList()
    {
        // The sprite is fetched here because the namePrefix setter can run this before Start.
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        SpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            List<UISpriteData> sprites = mSprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UISpriteData sprite = sprites[i];

                // An empty prefix takes every sprite in the atlas.
                if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
                {
                    SpriteNames.Add(sprite.name);
                }
            }
            // Frames are ordered by string sort, not numerically, so "idle10" comes before
            // "idle2".
            SpriteNames.Sort();
        }
    }

    /// <summary>
    /// Reset the animation to the beginning.
    /// </summary>

    public void Reset()
    {
        Index = 0;
        _currentIndex = 0;

        // With no sprite or no frames, the reset only clears the indices.
        if (mSprite != null && SpriteNames.Count > 0)
        {
            mSprite.spriteName = SpriteNames[_currentIndex];
            mSprite.MakePixelPerfect();
        }
    }

    #endregion
}
