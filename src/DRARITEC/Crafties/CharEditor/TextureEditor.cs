/*
 * Lets the user draw on a character texture. Edit loads a default texture and a wrap prefab from
 * Resources, fits the prefab into the on-screen draw area, and sets up an orthographic bake camera
 * that sees only the CharacterEditor layer. Each active frame, Update projects touches onto a
 * plane and passes them to the current tool, which adds sprites under the overlay root. Those
 * sprites are baked from time to time: the bake camera renders into a texture that becomes the
 * draw area's texture, and then the sprites are destroyed. Unwrapped and print textures come from
 * further prefabs, rendered through their own cameras with the current texture applied.
 */
using System.Collections.Generic;
using System.Linq;
using TORROZO.Crafties.CharEditor;
using DRARITEC.Unity.Extensions;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using PhotoAlbum = TORROZO.Crafties.CharEditor.PhotoAlbum;

namespace DRARITEC.Crafties.CharEditor
{
  public class TextureEditor : SceneObject
  {
    #region Fields

    /// <summary>
    /// Resource folder prefix; each prefab and texture name from the config entry is appended to
    /// it.
    /// </summary>
    private const string Prefix = "CharacterEditor/";
    /// <summary>
    /// Update bakes once the overlay holds more than this many sprites, which keeps the object
    /// count bounded.
    /// </summary>
    private const int MaxChildCount = 1500;
    /// <summary>
    /// SystemInfo.systemMemorySize is in megabytes. Below this value, both texture size limits are
    /// halved.
    /// </summary>
    private const int LowMemoryDeviceMB = 750;

    /// <summary>
    /// Sampling settings given to every baked Texture2D. The anti-aliasing value is passed to each
    /// temporary render texture.
    /// </summary>
    private const FilterMode RenderTextureFilterMode = FilterMode.Trilinear;
    private const int RenderTextureAnisoLevel = 16;
    private const int RenderTextureAntiAliasing = 4;
    
    [SerializeField] private CharacterEditorPopup _characterEditorPopup;
    
    [SerializeField] private GameObject _bigBrushPrefab;
    [SerializeField] private GameObject _smallBrushPrefab;
    [SerializeField] private GameObject _penPrefab;
    [SerializeField] private GameObject _eraserPrefab;
    [SerializeField] private GameObject[] _tiles;
    [SerializeField] private GameObject _photoCamera;
    [SerializeField] private GameObject _albumTex;

    private ITextureEditorTool _currentTool;
    /// <summary>
    /// The texture most recently shown in the draw area, set only through SetDrawTexture. It is the
    /// source applied to the unwrap prefab.
    /// </summary>
    private Texture2D _texture;
    private IDictionary<ToolType, ITextureEditorTool> _tools;

    /// <summary>
    /// Remembered so that a newly selected tool gets the same colour as the previous one.
    /// </summary>
    private Color _color;
    /// <summary>
    /// World-space rectangle of the draw area's corners, recomputed on every UpdateScale.
    /// </summary>
    private Rect _worldRect;

    /// <summary>
    /// Parent of every sprite the tools create. A non-zero child count means there are unbaked
    /// changes.
    /// </summary>
    private GameObject _overlayRoot;

    /// <summary>
    /// Plane facing along Z through the editor's position; screen touches are projected onto it.
    /// </summary>
    private Plane _plane;

    private UITexture _uitexture;
    private Camera _bakeCamera;
    /// <summary>
    /// Instance of the wrap prefab, refitted to the draw area on every active frame.
    /// </summary>
    private GameObject _wrapPrefabInstance;

    /// <summary>
    /// Size of each bake and unwrap render, chosen by CalcRenderTextureSize from the default
    /// texture.
    /// </summary>
    private int _renderTextureWidth;
    private int _renderTextureHeight;

    private EditorConfigEntry _entry;

    #endregion

    #region Dependency

    /// <summary>
    /// Source of the touches that Update passes to the tools.
    /// </summary>
    [Dependency]
    public DRARITEC.Crafties.UserInput.IInputController Input { private get; set; }
    /// <summary>
    /// UI camera that turns screen touch positions into rays in ScreenToWorld.
    /// </summary>
    [Dependency("UICamera")]
    public Camera Camera { private get; set; }

    #endregion
    
    #region Properties
    
    /// <summary>
    /// 512 on devices with less than 750 MB of memory, otherwise 1024.
    /// </summary>
    private int MaxRenderTextureSize
    {
        get
        {
            return SystemInfo.systemMemorySize < LowMemoryDeviceMB ? 512 : 1024;
        }
    }
    
    /// <summary>
    /// Limit for the longer side of print renders: 1024 on low-memory devices, otherwise 2048.
    /// </summary>
    private int MaxPrintTextureSize
    {
      get
      {
        return SystemInfo.systemMemorySize < LowMemoryDeviceMB ? 1024 : 2048;
      }
    }
    #endregion

    #region Editor

    /// <summary>
    /// Must run before any other public member, because it creates the tools, the draw-area
    /// references and the bake camera. If a resource is missing, it logs an error and returns
    /// early, and the tools stay uncreated.
    /// </summary>
    public void Edit(EditorConfigEntry entry, Texture2D skinTexture)
    {
      _entry = entry;

      var defaultTexture = Resources.Load<Texture2D>(Prefix + _entry.Texture);
      if (defaultTexture == null)
      {
        Debug.LogError(string.Format("Texture \"{0}\" is not loaded", _entry.Texture));
        return;
      }

      // Runs before the wrap prefab is set up, because shooting a supplied skin already needs the
      // render size.
      CalcRenderTextureSize(defaultTexture);

      // Puts the draw panel on the layer that the bake camera's culling mask selects.
      SetupLayers();
      
      _uitexture = GameObject.Find("DrawArea").GetComponent<UITexture>();
      // Resizes the draw area by the entry's scale before the world rectangle is first measured in
      // UpdateScale.
      ChangeUITextureSize(_entry.Scale);
      _overlayRoot = GameObject.Find("DrawArea/AttachRoot");
      
      _plane = new Plane(Vector3.forward, gameObject.transform.position);

      var wrapPrefab = Resources.Load<GameObject>(Prefix + _entry.WrapPrefab);
      if (wrapPrefab == null)
      {
        Debug.LogError(string.Format("Prefab \"{0}\" is not loaded", _entry.WrapPrefab));
        return;
      }
      // Runs after _overlayRoot is found and before CreateTools, because the tools are built
      // around that root.
      LoadAndSetupWrapPrefab(wrapPrefab, defaultTexture, skinTexture);

      CreateTools();
      // Tool first, then colour, because SelectColor forwards the colour to _currentTool.
      SelectTool(ToolType.ThickBrush);
      SelectColor(Color.red);
    }
    
    /// <summary>
    /// Fits the longer side (the width on a tie) to MaxRenderTextureSize and keeps the aspect, with
    /// truncation. Smaller textures keep their size. With a 1024 limit, 2048x1024 gives a ratio of
    /// 2 and a size of 1024x512.
    /// </summary>
    private void CalcRenderTextureSize(Texture2D defaultTexture)
    {
      if (defaultTexture.width > MaxRenderTextureSize && defaultTexture.width >= defaultTexture.height)
      {
        var ratio = (float)defaultTexture.width / MaxRenderTextureSize;
        _renderTextureWidth = MaxRenderTextureSize;
        _renderTextureHeight = (int)(defaultTexture.height / ratio);
      }
      else if (defaultTexture.height > MaxRenderTextureSize)
      {
        var ratio = (float)defaultTexture.height / MaxRenderTextureSize;
        _renderTextureHeight = MaxRenderTextureSize;
        _renderTextureWidth = (int)(defaultTexture.width / ratio);
      }
      else
      {
        _renderTextureWidth = defaultTexture.width;
        _renderTextureHeight = defaultTexture.height;
      }
    }
    
    /// <summary>
    /// Makes the draw area scale times its current height. It keeps the top and bottom anchor
    /// offsets in the same proportion, and their magnitudes add up to the root's manualHeight minus
    /// that height. Example: height 600 at scale 1.5 gives 900. Anchors -50 and 50 are split -0.5
    /// and 0.5. With manualHeight 1200, 300 remains, so the anchors become -150 and 150.
    /// </summary>
    private void ChangeUITextureSize(float scale)
    {
      var height = (int)(_uitexture.height * scale);
      float fullDistance = Mathf.Abs(_uitexture.bottomAnchor.absolute) + Mathf.Abs(_uitexture.topAnchor.absolute);
      var topAbsolutePercent = _uitexture.topAnchor.absolute / fullDistance;
      var bottomAbsolutePercent = _uitexture.bottomAnchor.absolute / fullDistance;
      var newFullDistance = GameObject.FindObjectOfType<UIRoot>().manualHeight - height;
      _uitexture.topAnchor.absolute = (int)(newFullDistance * topAbsolutePercent);
      _uitexture.bottomAnchor.absolute = (int)(newFullDistance * bottomAbsolutePercent);
    }

    /// <summary>
    /// Puts the wrap prefab under the draw area, offset 0.1 in local Z. It reuses a camera found in
    /// the prefab, or creates one under the draw area.
    /// </summary>
    private void LoadAndSetupWrapPrefab(GameObject wrapPrefab, Texture2D defaultTexture, Texture2D skinTexture)
    {
      _wrapPrefabInstance = GameObject.Instantiate(wrapPrefab) as GameObject;
      _wrapPrefabInstance.transform.parent = _uitexture.transform;
      _wrapPrefabInstance.transform.localPosition = new Vector3(0, 0, 0.1f);

      _bakeCamera = _wrapPrefabInstance.GetComponentInChildren<Camera>();
      if (_bakeCamera == null)
      {
        var cameraGO = new GameObject("Camera");
        cameraGO.transform.parent = _uitexture.transform;
        _bakeCamera = cameraGO.AddComponent<Camera>();
      }
      // Thin orthographic slice that clears to a solid colour and renders only the CharacterEditor
      // layer.
      _bakeCamera.nearClipPlane = 0;
      _bakeCamera.farClipPlane = 0.2f;
      _bakeCamera.orthographic = true;
      _bakeCamera.clearFlags = CameraClearFlags.SolidColor;
      _bakeCamera.cullingMask = 1 << LayerMask.NameToLayer("CharacterEditor");
      UpdateScale();
      // Kept inactive, so it renders only when ShotWrapPrefab calls Render.
      _bakeCamera.enabled = false;
      _bakeCamera.gameObject.SetActive(false);

      // A supplied skin is put on the prefab and shot once, so that shot becomes the starting draw
      // texture. The default texture is then put back for later bakes.
      if (skinTexture != null)
      {
        ApplyTextureRecursively(_wrapPrefabInstance, skinTexture);
        var downloadedTexture = ShotWrapPrefab();
        SetDrawTexture(downloadedTexture);
      }

      ApplyTextureRecursively(_wrapPrefabInstance, defaultTexture);
    }

    /// <summary>
    /// 24-bit depth, ARGB32. Callers must hand the result back with ReleaseTemporary after reading
    /// it.
    /// </summary>
    private RenderTexture GetTemporaryRenderTexture(int width, int height)
    {
      return RenderTexture.GetTemporary(width, height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, RenderTextureAntiAliasing);
    }

    /// <summary>
    /// Refits the prefab to the current draw area, then centres the bake camera over it. With
    /// aspect 1, the orthographic size of half the longer rect side gives a square view covering
    /// the whole rect; a 4x3 rect gives size 2, a 4x4 view.
    /// </summary>
    private void UpdateScale()
    {
      CalcWorldRect();
      PlaceInstanceInWorldRect();

      var bounds = CalcBounds(_wrapPrefabInstance);
      _bakeCamera.transform.localPosition = Vector3.zero;
      // Moves the camera back along Z by the prefab's depth extent. nearClipPlane is set to 0 when
      // the camera is set up, so the added term is zero.
      _bakeCamera.transform.position = new Vector3(_bakeCamera.transform.position.x, _bakeCamera.transform.position.y, 
                                                   -(bounds.extents.z + _bakeCamera.nearClipPlane * 2)); // 2 - for optimizing near/far clip planes
      _bakeCamera.transform.rotation.SetLookRotation(_uitexture.transform.position);
      
      _bakeCamera.aspect = 1;
      _bakeCamera.orthographicSize = Mathf.Max(_worldRect.height, _worldRect.width) / 2;
    }

    /// <summary>
    /// Scales the prefab uniformly so that its longer side matches the rect's matching side. It
    /// then recentres the prefab in X and Y on the rect, keeping its Z. Example: bounds 2x4 in a
    /// 3x6 rect gives scale 6/4 = 1.5. Once the prefab is fitted, later frames compute a factor of
    /// 1.
    /// </summary>
    private void PlaceInstanceInWorldRect()
    {
      var bounds = CalcBounds(_wrapPrefabInstance);

      var scale = (bounds.size.y > bounds.size.x) ? _worldRect.height / bounds.size.y : _worldRect.width / bounds.size.x;
      _wrapPrefabInstance.transform.localScale *= scale;

      // Bounds are measured again because scaling moves the centre.
      bounds = CalcBounds(_wrapPrefabInstance);
      var translate = new Vector3(_worldRect.center.x, _worldRect.center.y, bounds.center.z) - bounds.center;
      _wrapPrefabInstance.transform.position += translate;
    }

    #endregion

    #region View related

    /// <summary>
    /// Instantiates a render prefab under the given parent. It needs a descendant named Back, which
    /// defines the framed area; without one it returns null. The camera is reused from the prefab
    /// or created under Back, and is aimed at Back's centre. Its orthographic size is half of
    /// Back's height, so Back fills the view vertically.
    /// </summary>
    private GameObject LoadAndSetupPrefab(GameObject prefab, Transform parent)
    {
      if (prefab == null)
      {
        return null;
      }

      var bakePrefab = GameObject.Instantiate(prefab) as GameObject;
      bakePrefab.transform.parent = parent;
      bakePrefab.transform.localPosition = Vector3.zero;
      bakePrefab.transform.localScale = Vector3.one;

      var backGO = bakePrefab.FindChildRecursively("Back");
      if (backGO == null)
      {
        Debug.LogError("Back not found");
        return null;
      }

      var bounds = CalcBounds(backGO);

      var camera = bakePrefab.GetComponentInChildren<Camera>();
      if (camera == null)
      {
        camera = new GameObject("Camera") { transform = { parent = backGO.transform } }.AddComponent<Camera>();
      }

      camera.farClipPlane = 1;
      camera.transform.position = new Vector3(bounds.center.x, bounds.center.y, bounds.center.z - camera.nearClipPlane * 2); // * 2 - for optimizing near/far clip planes
      camera.transform.rotation.SetLookRotation(bounds.center);
      camera.orthographic = true;
      camera.clearFlags = CameraClearFlags.SolidColor;
      camera.orthographicSize = bounds.extents.y;
      // Left disabled so it renders only through the explicit Render call in SetupPrefabAndRender.
      camera.gameObject.SetActive(false);
      camera.enabled = false;

      return bakePrefab;
    }

    /// <summary>
    /// Unions renderer bounds over the whole hierarchy. An object without a renderer starts with an
    /// empty box at the origin. While the running box has zero size, the next child's bounds
    /// replace it instead of being encapsulated, so the origin is not pulled in. If nothing
    /// renders, the result is a zero box at the origin.
    /// </summary>
    private Bounds CalcBounds(GameObject gameObject)
    {
      var bounds = new Bounds();
      
      var renderer = gameObject.GetComponent<Renderer>();
      if (renderer != null)
      {
        bounds = renderer.bounds;
      }

      for (int i = 0; i < gameObject.transform.childCount; i++)
      {
        var childGO = gameObject.transform.GetChild(i).gameObject;
        var childBounds = CalcBounds(childGO);
        
        if (bounds.size == Vector3.zero)
        {
          bounds = childBounds;
        }
        else
        {
          bounds.Encapsulate(childBounds);
        }
      }

      return bounds;
    }

    /// <summary>
    /// The colour is stored as well as forwarded, so SelectTool can reapply it to the next tool.
    /// </summary>
    public void SelectColor(Color color)
    {
      _color = color;
      _currentTool.SetColor(color);
    }

    /// <summary>
    /// Before switching, the overlay is baked if any of these hold: leaving the eraser; moving from
    /// a Brush, TilesTool or PhotoAlbum to a tool of another class; or leaving the photo camera.
    /// For example, pen to thick brush does not bake, but thick brush to eraser does. The old tool
    /// is deactivated only if the type differs, so reselecting a tool calls Activate again. An
    /// unknown type throws KeyNotFoundException on the dictionary lookup.
    /// </summary>
    public void SelectTool(ToolType toolType, Transform transformTool = null, int tile = -1)
    {
      if (this._currentTool != null)
      {
        if ((this._currentTool.ToolType == ToolType.Eraser && toolType != ToolType.Eraser) ||
            (this._currentTool is Brush && !(this._tools[toolType] is Brush)) ||
            (this._currentTool is TilesTool && !(this._tools[toolType] is TilesTool)) ||
            (this._currentTool is PhotoAlbum && !(this._tools[toolType] is PhotoAlbum)) ||
            this._currentTool is PhotoCameraController)
        {
          this.BakeAndClean();
        }
      }

      if (this._currentTool != null && this._currentTool.ToolType != toolType)
      {
        this._currentTool.Deactivate();
      }

      this._currentTool = this._tools[toolType];
            
      this._currentTool.Activate(transformTool, tile);
      this._currentTool.SetColor(this._color);
    }

    public void DeactiveCurrentTool()
    {
      _currentTool.Deactivate();
    }

    public void Update()
    {
      // Nothing happens while the editor popup is inactive, including refitting and baking.
      if (!_characterEditorPopup.IsActived)
      {
        return;
      }
      UpdateScale();
      // With no touches, the tool is still called, with null rather than an empty array.
      if (Input.Touches.Count() == 0)
      {
        _currentTool.Interact(null);
        return;
      }

      // From is the screen point minus this frame's delta, so each pair spans the finger's
      // movement this frame. Both ends are projected onto the plane.
      var touches = new Touch3D[Input.Touches.Count()];
      var i = 0;
      foreach (var touch in Input.Touches)
      {
        touches[i++] = new Touch3D { 
          Touch = touch, 
          To = ScreenToWorld(touch.Position), 
          From = ScreenToWorld(touch.Position - touch.DeltaPosition) 
        };
      }
      this._currentTool.Interact(touches);

      // Bakes only after the tool has handled this frame's touches.
      if (_overlayRoot.transform.childCount > MaxChildCount)
      {
        this.BakeAndClean();
      }
    }

    /// <summary>
    /// Bakes any sprites, shoots the prefab again and shows that shot in the draw area, destroying
    /// the previous texture. The returned texture is the one the draw area now displays.
    /// </summary>
    public Texture2D GetWrappedTexture()
    {
      BakeAndClean();

      var texture = ShotWrapPrefab();
      SetDrawTexture(texture);

      RemoveSprites();

      return _texture;
    }

    /// <summary>
    /// Снять нарисованное.
    /// </summary>
    public void Reset()
    {
      // Sprites are destroyed first. The draw texture is detached from the widget before it is
      // destroyed.
      RemoveSprites();
      this._currentTool.Deactivate();
      var texture = this._uitexture.mainTexture;
      this._uitexture.mainTexture = null;
      if (texture != null)
      {
        Destroy(texture);
      }
    }
    #endregion

    #region Texture getters

    /// <summary>
    /// Bakes first so _texture includes every stroke. The unwrap prefab is rendered at the
    /// render-texture size under the object named Unwrap. When isColored is false, the prefab keeps
    /// its own materials. The caller owns the returned texture.
    /// </summary>
    public Texture2D GetUnwrappedTexture(bool isColored = true)
    {
      BakeAndClean();

      var unwrapPrefab = Resources.Load<GameObject>(Prefix + _entry.UnwrapPrefab);
      if (unwrapPrefab == null)
      {
        Debug.LogError(string.Format("Prefab \"{0}\" is not loaded", _entry.UnwrapPrefab));
        return null;
      }

      return SetupPrefabAndRender(unwrapPrefab, GameObject.Find("Unwrap").transform, _texture, false, isColored);
    }

    /// <summary>
    /// Renders the unwrapped texture through the print prefab, or the outline print prefab when
    /// isColored is false, at print size. The intermediate unwrapped texture is destroyed on both
    /// paths.
    /// </summary>
    public Texture2D GetPrintTexture(bool isColored)
    {
      this._currentTool.Deactivate();

      var texture = GetUnwrappedTexture(isColored);

      var prefabName = isColored ? _entry.PrintPrefab : _entry.PrintOutlinePrefab;
      var printPrefab = Resources.Load<GameObject>(Prefix + prefabName);
      if (printPrefab == null)
      {
        Debug.LogError(string.Format("Prefab \"CharacterEditor/{0}\" is not loaded", prefabName));
        Destroy(texture);
        return null;
      }

      var printTexture = SetupPrefabAndRender(printPrefab, GameObject.Find("Print").transform, texture, true, isColored);
      Destroy(texture);
      return printTexture;
    }
    
    /// <summary>
    /// Shared by the unwrap and print renders. It instantiates the prefab, optionally textures it,
    /// renders its camera into a temporary target, reads that back into a new Texture2D and
    /// destroys the instance. It returns null when LoadAndSetupPrefab fails.
    /// </summary>
    private Texture2D SetupPrefabAndRender(GameObject prefab, Transform prefabParent, Texture2D textureToApply, bool actualSize, bool isColored)
    {
      var go = LoadAndSetupPrefab(prefab, prefabParent);
      if (go == null)
      {
        return null;
      }

      if (isColored)
      {
        ApplyTextureRecursively(go, textureToApply);
      }

      // The lookup expects the camera at Back/Camera. LoadAndSetupPrefab creates one there when
      // the prefab has none.
      var cameraGO = go.FindChild("Back/Camera");
      var camera = cameraGO.GetComponent<Camera>();
      RenderTexture renderTexture;
      if (!actualSize)
      {
        renderTexture = GetTemporaryRenderTexture(_renderTextureWidth, _renderTextureHeight);
      }
      else
      {
        var width = camera.pixelWidth;
        var height = camera.pixelHeight;
        // The longer side (height on a tie) is set to MaxPrintTextureSize, and the other keeps the
        // ratio. Unlike CalcRenderTextureSize, this also enlarges small views. Example: 1600x900
        // with limit 2048 gives ratio 0.78125, so 2048x1152.
        if (width > height) // Если width > height, то уменьшаем его до MaxPrintTextureSize, height уменьшаем с соотношением
        {
          var ratio = (float)width / MaxPrintTextureSize;
          width = MaxPrintTextureSize;
          height = (int) (height / ratio);
        }
        else // Иначе, height уменьшаем до MaxPrintTextureSize, width до соотношению.
        {
          var ratio = (float) height / MaxPrintTextureSize;
          height = MaxPrintTextureSize;
          width = (int) (width / ratio);
        }
        Debug.Log("Creating render texture: " + width + "x" + height);
        renderTexture = GetTemporaryRenderTexture(width, height);
      }
      camera.targetTexture = renderTexture;
      camera.Render();

      // ReadPixels copies from the active render texture, so the target is made active for the
      // copy and the previous one is restored afterwards.
      var oldRenderTexture = RenderTexture.active;
      RenderTexture.active = camera.targetTexture;
      var bakedTexture = new Texture2D(renderTexture.width, renderTexture.height);
      bakedTexture.filterMode = RenderTextureFilterMode;
      bakedTexture.anisoLevel = RenderTextureAnisoLevel;
      bakedTexture.ReadPixels(new Rect(0, 0, bakedTexture.width, bakedTexture.height), 0, 0);
      bakedTexture.Apply();
      RenderTexture.active = oldRenderTexture;
      camera.targetTexture = null;
      RenderTexture.ReleaseTemporary(renderTexture);

      Destroy(go);

      return bakedTexture;
    }

    /// <summary>
    /// True when a draw texture exists or sprites are still unbaked.
    /// </summary>
    public bool NeedToSave()
    {
      return _uitexture.mainTexture != null || IsChanged();
    }

    private bool IsChanged()
    {
      // Any sprite under the overlay root counts as a change.
      return _overlayRoot.transform.childCount > 0;
    }

    /// <summary>
    /// Рекурсивно назначаем текстуру всем материалам объекта и его дочерних объектов,
    /// пропуская объекты с именами Back и Background.
    /// </summary>
    private void ApplyTextureRecursively(GameObject gameObj, Texture texture)
    {
      var render = gameObj.GetComponent<Renderer>();
      if (render != null)
      {
        // The name check applies only to children, so the object passed in is textured even if it
        // is named Back.
        foreach (var mat in render.materials)
        {
            mat.mainTexture = texture;
        }
      }

      for (int i = 0; i < gameObj.transform.childCount; i++)
      {
        var child = gameObj.transform.GetChild(i);
        if (child.name == "Back" || child.name == "Background")
        {
          continue;
        }
        ApplyTextureRecursively(child.gameObject, texture);
      }
    }

    /// <summary>
    /// Swaps in the new texture, destroys the previously displayed one and records the new one as
    /// _texture. References to the old texture must not be used afterwards.
    /// </summary>
    private void SetDrawTexture(Texture2D texture)
    {
      var prevTexture = _uitexture.mainTexture;
      _uitexture.mainTexture = texture;
      if (prevTexture != null)
      {
        Destroy(prevTexture);
      }
      _texture = texture;
    }

    private void CalcWorldRect()
    {
      // Uses corners 0 and 2 as the minimum and maximum corners; Z is dropped.
      var corners = _uitexture.worldCorners;
      _worldRect = new Rect
      {
        xMin = corners[0].x,
        yMin = corners[0].y,
        xMax = corners[2].x,
        yMax = corners[2].y
      };
    }

  #endregion

    /// <summary>
    /// Does nothing when there are no sprites. Otherwise it shoots the prefab, shows the shot and
    /// destroys the sprites whose strokes it now holds.
    /// </summary>
    private void BakeAndClean()
    {
      if ( !IsChanged() )
      {
        return;
      }
      
      Debug.Log("Bake!");

      var bakedTexture = ShotWrapPrefab();
      SetDrawTexture(bakedTexture);

      RemoveSprites();
    }

    /// <summary>
    /// Renders the bake camera at the render-texture size and returns a new Texture2D. The caller
    /// takes ownership of it.
    /// </summary>
    private Texture2D ShotWrapPrefab()
    {
      var renderTexture = GetTemporaryRenderTexture(_renderTextureWidth, _renderTextureHeight);
      _bakeCamera.targetTexture = renderTexture;
      _bakeCamera.Render();

      var oldRenderTexture = RenderTexture.active;
      RenderTexture.active = renderTexture;
      var bakedTexture = new Texture2D(_renderTextureWidth, _renderTextureHeight);
      bakedTexture.filterMode = RenderTextureFilterMode;
      bakedTexture.anisoLevel = RenderTextureAnisoLevel;
      bakedTexture.ReadPixels(new Rect(0, 0, bakedTexture.width, bakedTexture.height), 0, 0);
      bakedTexture.Apply();
      RenderTexture.active = oldRenderTexture;
      _bakeCamera.targetTexture = null;
      RenderTexture.ReleaseTemporary(renderTexture);

      return bakedTexture;
    }

    private void RemoveSprites()
    {
      // Each child is unparented before Destroy, because Destroy takes effect at the end of the
      // frame; without this, childCount would not drop and the loop would not end.
      while (_overlayRoot.transform.childCount > 0)
      {
        var child = _overlayRoot.transform.GetChild(0);
        child.parent = null;
        Destroy(child.gameObject);
      }
    }

    /// <summary>
    /// Registers one tool per ToolType. The four brushes share the Brush class with different
    /// prefabs. Dictionary.Add throws on a repeated key, so every tool must report a distinct
    /// ToolType.
    /// </summary>
    private void CreateTools()
    {
      _tools = new Dictionary<ToolType, ITextureEditorTool>();
      Add(new Brush(_penPrefab,         _overlayRoot, ToolType.Pen));
      Add(new Brush(_smallBrushPrefab,  _overlayRoot, ToolType.ThinBrush));
      Add(new Brush(_bigBrushPrefab,    _overlayRoot, ToolType.ThickBrush));
      Add(new Brush(_eraserPrefab,      _overlayRoot, ToolType.Eraser));
      Add(new TilesTool(_tiles, _overlayRoot));
      Add(new PhotoCameraController(_photoCamera, _overlayRoot));
      Add(new PhotoAlbum(_albumTex, _overlayRoot));
    }

    private void Add(ITextureEditorTool tool)
    {
      _tools.Add(tool.ToolType, tool);
    }

    private Vector3 ScreenToWorld(Vector2 pos)
    {
      // Casts the UI camera's ray onto the editor plane and returns the point at the distance
      // Raycast writes.
      var ray = Camera.ScreenPointToRay(pos);
      float distanceToPlane;
      _plane.Raycast(ray, out distanceToPlane);

      return ray.GetPoint(distanceToPlane);
    }

    private void SetupLayers()
    {
      // The layer name must match the bake camera's culling mask.
      gameObject.FindChildRecursively("DrawAreaPanel").SetLayerRecursively(LayerMask.NameToLayer("CharacterEditor"));
    }

    #region Gizmos

    /// <summary>
    /// Draws the twelve edges of the prefab's bounds in yellow and the world rect at Z 0 in red.
    /// </summary>
    public void OnDrawGizmosSelected()
    {
      if (_wrapPrefabInstance != null)
      {
        var bounds = CalcBounds(_wrapPrefabInstance);
        Debug.DrawLine(new Vector3(bounds.min.x, bounds.min.y, bounds.min.z), new Vector3(bounds.min.x, bounds.min.y, bounds.max.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.min.x, bounds.min.y, bounds.max.z), new Vector3(bounds.max.x, bounds.min.y, bounds.max.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.max.x, bounds.min.y, bounds.max.z), new Vector3(bounds.max.x, bounds.min.y, bounds.min.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.max.x, bounds.min.y, bounds.min.z), new Vector3(bounds.min.x, bounds.min.y, bounds.min.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.min.x, bounds.min.y, bounds.min.z), new Vector3(bounds.min.x, bounds.max.y, bounds.min.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.min.x, bounds.min.y, bounds.max.z), new Vector3(bounds.min.x, bounds.max.y, bounds.max.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.max.x, bounds.min.y, bounds.max.z), new Vector3(bounds.max.x, bounds.max.y, bounds.max.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.max.x, bounds.min.y, bounds.min.z), new Vector3(bounds.max.x, bounds.max.y, bounds.min.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.min.x, bounds.max.y, bounds.min.z), new Vector3(bounds.min.x, bounds.max.y, bounds.max.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.min.x, bounds.max.y, bounds.max.z), new Vector3(bounds.max.x, bounds.max.y, bounds.max.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.max.x, bounds.max.y, bounds.max.z), new Vector3(bounds.max.x, bounds.max.y, bounds.min.z), Color.yellow);
        Debug.DrawLine(new Vector3(bounds.max.x, bounds.max.y, bounds.min.z), new Vector3(bounds.min.x, bounds.max.y, bounds.min.z), Color.yellow);
      }
      Debug.DrawLine(new Vector3(_worldRect.xMin, _worldRect.yMin, 0), new Vector3(_worldRect.xMax, _worldRect.yMin, 0), Color.red);
      Debug.DrawLine(new Vector3(_worldRect.xMax, _worldRect.yMin, 0), new Vector3(_worldRect.xMax, _worldRect.yMax, 0), Color.red);
      Debug.DrawLine(new Vector3(_worldRect.xMax, _worldRect.yMax, 0), new Vector3(_worldRect.xMin, _worldRect.yMax, 0), Color.red);
      Debug.DrawLine(new Vector3(_worldRect.xMin, _worldRect.yMax, 0), new Vector3(_worldRect.xMin, _worldRect.yMin, 0), Color.red);
    }

    #endregion
  }
}
