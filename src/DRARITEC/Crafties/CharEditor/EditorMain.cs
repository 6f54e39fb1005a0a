/*
 * Runs the character texture editor scene. It wires the tool, palette and tile panels to the
 * injected texture editor, loads a character's saved skin from persistent storage and writes it
 * back. Start subscribes to the panel events and press listeners, reads the character name from
 * the UI state machine's blackboard, calls EditCharacter and then selects the default tool. Tile
 * and tool picks go to the texture editor, are reported to the stats collector and reset the
 * palette's mix flag. Button handlers share the _pressed flag, which a half-second coroutine holds
 * to debounce repeated presses.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Statistics;
using DRARITEC.Crafties.UI;
using NodeCanvas.StateMachines;
using UnityDI.SceneObjectBinding;
using UnityDI;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace DRARITEC.Crafties.CharEditor
{
    public class EditorMain : SceneObject
    {
        /// <summary>
        /// Injected under the key "UiFsm"; its blackboard supplies charEditorName and it receives
        /// the OnPrintPressed event.
        /// </summary>
        [Dependency("UiFsm")]
        public FSMOwner UiFsm { protected get; set; }

        [Dependency]
        public UIController UiController { private get; set; }

        [Dependency]
        public TextureEditor Controller { get; set; }

        [Dependency]
        public EditorConfig Config { private get; set; }

        [Dependency]
        public PanelTiles PanelTiles { private get; set; }

        [Dependency]
        public PanelTools PanelTools { private get; set; }

        [Dependency]
        public PanelPalette PanelPalette { private get; set; }

        [Dependency]
        public StatsCollector StatsCollector { private get; set; }

        [SerializeField] private List<GameObject> _leftPanelList;
        [SerializeField] private List<GameObject> _rightPanelList;

        [SerializeField] private float _animationOffset;
        [SerializeField] private float _animationTime;
        /// <summary>
        /// Set by EditCharacter only after a config entry is found; GetSkinPath builds the skin
        /// file name from it, so Save and Reset act on the last accepted character.
        /// </summary>
        [SerializeField] private string _charName;
        [SerializeField] private GameObject[] _buttons;

        public string CharName { get { return _charName; } }

        private EditorConfigEntry _entry;

        /// <summary>
        /// Debounce flag shared by Print, ActivateCamera and SelectPictureFromGallery; the Press
        /// coroutine holds it true for 0.5 seconds.
        /// </summary>
        private bool _pressed = false;

        public void Start()
        {
            PanelTools.OnChangeTool += PanelToolsOnOnChangeTool;
            PanelPalette.OnChangeColor += PanelPaletteOnChangeColor;
            PanelTiles.OnChangeTile += PanelTilesOnChangeTile;
            // Pressing the draw area turns color mixing off in both baths through the palette.
            UIEventListener.Get(GameObject.Find("DrawArea")).onPress += OnPressDrawArea;
            // Back_Home and every configured button share OnPress, which switches the texture
            // editor off while the press is held.
            UIEventListener.Get(GameObject.Find("Back_Home")).onPress += OnPress;

            foreach (var button in _buttons)
            {
                UIEventListener.Get(button).onPress += OnPress;
            }
            // An empty name means no character was chosen: only a warning is logged, and nothing
            // is loaded into the editor.
            string charName = UiFsm.blackboard.GetVariable<string>("charEditorName").value;
            if (charName != string.Empty)
            {
                this.EditCharacter(charName);
            }
            else
            {
                Debug.LogWarning("Персонаж не выбран!");               
            }
            // Pen is selected last, after the character edit has been set up.
            PanelTools.SetDefaultTool();
        }

        public void OnDestroy()
        {
            // Looked up again because it may already be gone during teardown; the null check skips
            // unsubscribing in that case.
            var backButton = GameObject.Find("Back_Home");
           
            if (backButton != null)
                UIEventListener.Get(backButton).onPress -= OnPress;
                        
            Controller.DeactiveCurrentTool();
            // With Controller cleared, any later OnPress call does nothing because OnPress checks
            // for null.
            Controller = null;
            DisableToolsAndColors();
        }

        public void OnApplicationQuit()
        {
            // Unsaved changes are written through Save so the skin file outlives the app closing.
            if (Controller.NeedToSave())
            {
                this.Save();
            }
        }

        private void OnPress(GameObject go, bool state)
        {
            // enabled follows !state: a press-down (true) disables the editor and the release
            // (false) enables it again.
            if (Controller != null)
                Controller.enabled = !state;
        }

        private void OnPressDrawArea(GameObject go, bool state)
        {
            this.PanelPalette.ChangeColorMixCondition(false);
        }

        /// <summary>
        /// A tile pick selects the Tiles tool with the tile type cast to int as the tile index,
        /// disarms mixing and clears every tool and swatch highlight.
        /// </summary>
        private void PanelTilesOnChangeTile(TileType tileType, Transform transformTool)
        {
            this.StatsCollector.EditorTextureSelected();
            this.Controller.SelectTool(ToolType.Tiles, transformTool, (int)tileType);
            this.PanelPalette.ChangeColorMixCondition(false);
            this.DisableToolsAndColors();
        }

        private void PanelPaletteOnChangeColor(Color color)
        {
            // Arms mixing after the color reaches the editor, so a following bath click can take
            // this color.
            this.Controller.SelectColor(color);
            this.PanelPalette.ChangeColorMixCondition(true);
        }

        private void PanelToolsOnOnChangeTool(ToolType type)
        {
            this.StatsCollector.EditorToolSelected(type);
            // No transform and -1 as the tile, the same "no tile" value the camera and album
            // buttons pass.
            this.Controller.SelectTool(type, null, -1);
            this.PanelPalette.ChangeColorMixCondition(false);
        }

        private void DisableToolsAndColors()
        {
            this.PanelTools.DisableAllTools();
            this.PanelPalette.DisableAllColors();
        }

        #region FSM
        // Uses by FSM

        public void EditCharacter(string charName)
        {
            // Stats are recorded before the lookup, so an unknown name is still counted; on a
            // missing entry it logs and returns without touching _charName or the editor.
            this.StatsCollector.EditorCharacterSelected(charName);
            this._entry = this.Config.GetEntry(charName);
            if(this._entry == null)
            {
                Debug.LogError("can't find entry for character \"" + charName + "\"");
                return;
            }
            this._charName = charName;

            // Stays null when no saved skin file exists, and Controller.Edit then receives null.
            Texture2D skin = null;
            var path = GetSkinPath();
            if (File.Exists(path))
            {
                skin = TextureUtils.LoadFromFile(path);
            }
            this.Controller.Edit(this._entry, skin);

            // Panels slide in only after a successful edit setup.
            ShowCharacterPopupAnimation();
        }
        #endregion

        #region Buttons
        public void Print()
        {
            // Sends OnPrintPressed to the state machine unless a press is still inside its
            // 0.5-second lockout.
            if (!_pressed)
            {
                UiFsm.SendEvent("OnPrintPressed");              
                StartCoroutine(Press());
            }
        }

        private IEnumerator Press()
        {
            // Example: a press at t=0 sets the flag, a second at t=0.3 is ignored, and one at
            // t=0.6 goes through.
            _pressed = true;
            yield return new UnityEngine.WaitForSeconds(0.5f);
            _pressed = false;
        }

        public void ActivateCamera()
        {
            if (!_pressed)
            {
                // Clears tool and swatch highlights before switching the editor to the camera
                // tool, then counts the use.
                this.DisableToolsAndColors();
                this.Controller.SelectTool(ToolType.PhotoCamera, null, -1);
                this.StatsCollector.EditorPhotoUsed();
                StartCoroutine(Press());
            }
        }

        public void SelectPictureFromGallery()
        {
            if (!_pressed)
            {
                this.DisableToolsAndColors();
                this.Controller.SelectTool(ToolType.PhotoAlbum, null, -1);
                this.StatsCollector.EditorPhotoLibUsed();
                StartCoroutine(Press());
            }
        }

        public void SaveWrapped()
        {
            // Writes to the relative name wrapped.png, not the persistent-data path that Save and
            // EditCharacter use.
            var tex = this.Controller.GetWrappedTexture();
            var path = "wrapped.png";
            TextureUtils.SaveToFile(tex, path);
            Debug.Log("Texture saved to " + path);
        }

        public void SaveOnExit()
        {
            // Same check as OnApplicationQuit, for leaving the editor without quitting.
            if (Controller.NeedToSave())
            {
                Save();
            }
        }

        public void Save()
        {
            // The unwrapped texture is written to the skin path and destroyed afterwards, so this
            // method treats the returned texture as its own.
            var tex = this.Controller.GetUnwrappedTexture(true);
            var path = GetSkinPath();
            TextureUtils.SaveToFile(tex, path);
            Debug.Log("Texture saved to " + path);
            Destroy(tex);
            Debug.Log("Texture saved to " + path);
        }

        public void Reset()
        {
            // After the editor reset the saved skin is removed, so the next EditCharacter for this
            // character finds no file and passes a null skin.
            this.Controller.Reset();
            Debug.Log("Reset completed");

            var path = GetSkinPath();
            if (File.Exists(path))
            {
                File.Delete(path);
                Debug.Log("File deleted");
            }
        }

        public void Bake()
        {
            // Requests the wrapped texture without keeping it; any effect comes from the call
            // itself.
            this.Controller.GetWrappedTexture();
        }
        #endregion

        private string GetSkinPath()
        {
            // Example: _charName "Hero" gives persistentDataPath/Hero_skin.png.
            return Path.Combine(UnityEngine.Application.persistentDataPath, _charName + "_skin.png");
        }

        /// <summary>
        /// Each left panel jumps _animationOffset to the left and tweens back; right panels mirror
        /// this. With offset 200 and x=0, a left panel starts at -200 and slides to 0, a right one
        /// starts at 200 and slides to 0.
        /// </summary>
        public void ShowCharacterPopupAnimation()
        {
            Sound.ToolsShow.Play();

            foreach (var leftPanel in _leftPanelList)
            {
                leftPanel.transform.localPosition = new Vector3(leftPanel.transform.localPosition.x - _animationOffset, leftPanel.transform.localPosition.y, leftPanel.transform.localPosition.z);
                // The target reads localPosition after the jump, so adding the offset back lands
                // on the starting x.
                TweenPosition.Begin(leftPanel, _animationTime, new Vector3(leftPanel.transform.localPosition.x + _animationOffset, leftPanel.transform.localPosition.y, leftPanel.transform.localPosition.z));
            }

            foreach (var rightPanel in _rightPanelList)
            {
                rightPanel.transform.localPosition = new Vector3(rightPanel.transform.localPosition.x + _animationOffset, rightPanel.transform.localPosition.y, rightPanel.transform.localPosition.z);
                TweenPosition.Begin(rightPanel, _animationTime, new Vector3(rightPanel.transform.localPosition.x - _animationOffset, rightPanel.transform.localPosition.y, rightPanel.transform.localPosition.z));
            }
        }

        /// <summary>
        /// Reverse of Show: panels tween outwards by _animationOffset from where they currently
        /// are, left ones to the left and right ones to the right.
        /// </summary>
        public void HideCharacterPopupAnimation()
        {
            Sound.ToolsShow.Play();

            foreach (var leftPanel in _leftPanelList)
            {
                TweenPosition.Begin(leftPanel, _animationTime, new Vector3(leftPanel.transform.localPosition.x - _animationOffset, leftPanel.transform.localPosition.y, leftPanel.transform.localPosition.z));
            }

            foreach (var rightPanel in _rightPanelList)
            {
                TweenPosition.Begin(rightPanel, _animationTime, new Vector3(rightPanel.transform.localPosition.x + _animationOffset, rightPanel.transform.localPosition.y, rightPanel.transform.localPosition.z));
            }
        }
    }


}
