// Stands in for NGUI: the widgets (UIWidget and its sprites and textures), atlases, fonts and UIRoot.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>
/// A rectangle of width x height centred on its transform, with a colour and a draw depth.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    [SerializeField] private int _width = 100;
    [SerializeField] private int _height = 100;
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private int _depth;

    public int width
    {
        get { return _width; }
        set { _width = value; }
    }

    public int height
    {
        get { return _height; }
        set { _height = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    /// <summary>
    /// Bottom-left, top-left, top-right, bottom-right, relative to the widget's transform.
    /// </summary>
    public Vector3[] localCorners
    {
        get
        {
            float x = _width * 0.5f;
            float y = _height * 0.5f;
            return new[] { new Vector3(-x, -y), new Vector3(-x, y), new Vector3(x, y), new Vector3(x, -y) };
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] corners = localCorners;
            for (int i = 0; i < corners.Length; ++i)
            {
                corners[i] = transform.TransformPoint(corners[i]);
            }
            return corners;
        }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Filled,
    }

    [SerializeField] private Type _type = Type.Simple;
    [SerializeField] private float _fillAmount = 1f;

    public Type type
    {
        get { return _type; }
        set { _type = value; }
    }

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public void SetSprite(string name)
    {
        spriteName = name;
    }

    /// <summary>
    /// Sizes the widget to the sprite's pixel size in the atlas.
    /// </summary>
    public void MakePixelPerfect()
    {
        UISpriteData sprite = atlas != null ? atlas.spriteList.Find(s => s.name == spriteName) : null;
        if (sprite != null)
        {
            width = sprite.width;
            height = sprite.height;
        }
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

[System.Serializable]
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UIFont : MonoBehaviour
{
}

/// <summary>
/// Scales the UI so that manualHeight units fill the height of an orthographic camera of size 1.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;

    void Update()
    {
        float size = 2f / manualHeight;
        transform.localScale = new Vector3(size, size, size);
    }
}
