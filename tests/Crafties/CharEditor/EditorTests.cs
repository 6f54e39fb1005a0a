/*
 * Drives the character editor through the engine host. The constructor registers CHA_Aglaia's
 * three models, and a boot scene whose CharacterEditor Dress fills with widgets through private
 * fields. It then loads that scene, switches to LOC_Kitchen, deletes any saved skin, names
 * CHA_Aglaia on the FSM blackboard and shows the popup. Tests press panel objects found by name
 * through Tool, paint with Stroke touch sequences, and read their results from the children of
 * DrawArea/AttachRoot and from the draw area's texture. They also check the skin and gallery files
 * under the application's data paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using DRARITEC.Crafties.CharEditor;
using DRARITEC.Crafties.CharEditor.ColorBlender;
using NodeCanvas.StateMachines;
using Player;
using Prime31;
using Tests.Crafties.Characters;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.CharEditor
{
    /// <summary>
    /// The boot scene, its CharacterEditor dressed as the scene holds it: the stroke, tile, photo and picture
    /// prefabs, a pen, a thick brush and an eraser on the tools panel, red and blue and two baths on the palette,
    /// one tile, and in the popup the editor with its draw area. The editor is opened for Aglaia inside LOC_Kitchen.
    /// </summary>
    [Collection("Engine")]
    public class EditorTests
    {
        /// <summary>
        /// Root of the editor. The second test deactivates and reactivates it.
        /// </summary>
        private readonly GameObject _editor;
        private readonly EditorMain _main;
        /// <summary>
        /// Parent of every stroke, tile, photo and picture clone. StrokeColours and the Find calls
        /// read it.
        /// </summary>
        private readonly Transform _attachRoot;

        public EditorTests()
        {
            // Stored preferences are wiped before the engine reset, so none carry over from an
            // earlier test.
            PlayerPrefs.DeleteAll();
            EngineHost.Reset();
            // Wrap's mesh sits under a Body child and Unwrap's and Print's under a Back child,
            // each with an Unlit material. All three are registered under CHA_Aglaia.
            foreach (var prefab in new[] { "Wrap", "Unwrap", "Print" })
            {
                var model = new GameObject(prefab);
                Scene.Child(prefab == "Wrap" ? "Body" : "Back", model).AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit"));
                EngineHost.RegisterPrefab("CharacterEditor/" + prefab + "/CHA_Aglaia", model);
            }
            // Registered as a builder, so Dress runs whenever the boot scene loads, right after
            // BootScene.Build has made CharacterEditor.
            EngineHost.RegisterScene(BootScene.Name, () =>
            {
                BootScene.Build();
                Dress(GameObject.Find("CharacterEditor"));
            });
            Application.LoadLevel(BootScene.Name);
            EngineHost.Step(2);
            Scene.Location("LOC_Kitchen", new string[0], null);
            Scene.SwitchTo("LOC_Kitchen");
            _editor = GameObject.Find("CharacterEditor");
            // File.Delete does nothing when the file is absent. Every test therefore starts with
            // no saved skin, which the Save test needs in order to see the file appear.
            File.Delete(Skin);
            // The blackboard value names the character the popup opens. It matches the registered
            // CHA_Aglaia prefabs and the Skin file name.
            Object.FindObjectOfType<FSMOwner>().blackboard.SetValue("charEditorName", "CHA_Aglaia");
            // Passing true lets GetComponentInChildren find the popup while it is still inactive.
            _editor.GetComponentInChildren<CharacterEditorPopup>(true).Show();
            EngineHost.Step(2);
            _main = Object.FindObjectOfType<EditorMain>();
            _attachRoot = GameObject.Find("DrawArea/AttachRoot").transform;
        }

        /// <summary>
        /// Where the editor keeps CHA_Aglaia's skin. The Save and Reset assertions check that this
        /// file exists or is gone.
        /// </summary>
        private static string Skin
        {
            get { return Path.Combine(Application.persistentDataPath, "CHA_Aglaia_skin.png"); }
        }

        /// <summary>
        /// The field names handed to TestUtils.Set must match the private fields of the editor
        /// components. The Prefabs holder is deactivated so the templates stay hidden, and only the
        /// clones placed under AttachRoot appear.
        /// </summary>
        private static void Dress(GameObject editor)
        {
            var prefabs = Scene.Child("Prefabs", editor);
            prefabs.SetActive(false);
            GameObject Widget<T>(string name, GameObject parent, Color color) where T : UIWidget
            {
                var go = Scene.Child(name, parent);
                go.AddComponent<T>().color = color;
                return go;
            }

            var textureEditor = editor.GetComponent<TextureEditor>();
            // All stroke prefabs are white. Blue strokes later show that the editor coloured the
            // clone itself, and white eraser strokes show that it did not.
            TestUtils.Set(textureEditor, "_penPrefab", Widget<UISprite>("PenStroke", prefabs, Color.white));
            TestUtils.Set(textureEditor, "_smallBrushPrefab", Widget<UISprite>("ThinStroke", prefabs, Color.white));
            TestUtils.Set(textureEditor, "_bigBrushPrefab", Widget<UISprite>("ThickStroke", prefabs, Color.white));
            TestUtils.Set(textureEditor, "_eraserPrefab", Widget<UISprite>("EraserStroke", prefabs, Color.white));
            TestUtils.Set(textureEditor, "_tiles", new[] { Widget<UITexture>("Flower", prefabs, Color.white) });
            // Child returns the Frame object, and its parent is the Picture widget that serves as
            // the album prefab.
            TestUtils.Set(textureEditor, "_albumTex", Scene.Child("Frame", Widget<UITexture>("Picture", prefabs, Color.white)).transform.parent.gameObject);
            var camera = Scene.Child("PhotoCamera", prefabs);
            camera.AddComponent<PhotoCameraView>();
            Widget<UITexture>("Photo", camera, Color.white).AddComponent<PhotoTexture>();
            TestUtils.Set(textureEditor, "_photoCamera", camera);

            var tools = new List<PanelToolContainer>();
            // Only Pen, ThickBrush and Eraser get panel buttons. The thin brush prefab has none.
            foreach (var type in new[] { ToolType.Pen, ToolType.ThickBrush, ToolType.Eraser })
            {
                // Each tool object is named after its ToolType, so
                // Tool<PanelToolContainer>("ThickBrush") finds it. Each carries its own UISlider.
                var tool = Widget<UISprite>(type.ToString(), editor, Color.white).AddComponent<PanelToolContainer>();
                TestUtils.Set(tool, "_type", type);
                TestUtils.Set(tool, "_slider", tool.gameObject.AddComponent<UISlider>());
                tools.Add(tool);
            }
            TestUtils.Set(editor.GetComponent<PanelTools>(), "_tools", tools);

            // The UIButton and BoxCollider let a colour take presses. The OnPress message in the
            // tile test reaches Blue this way.
            GameObject Colour(string name, GameObject parent, ColorType type, Color color)
            {
                var go = Widget<UISprite>(name, parent, color);
                go.AddComponent<UIButton>();
                go.AddComponent<BoxCollider>();
                go.AddComponent<PanelColorContainer>()._type = type;
                return go;
            }
            // The list ends up as Red, Blue, InBathL, InBathR, so both bath colours are among the
            // palette's colour objects.
            var colours = new List<GameObject> { Colour("Red", editor, ColorType.Red, Color.red), Colour("Blue", editor, ColorType.Blue, Color.blue) };
            var palette = editor.GetComponent<PanelPalette>();
            foreach (var side in new[] { "L", "R" })
            {
                var bath = Scene.Child("Bath" + side, editor).AddComponent<PanelColorBath>();
                // The left bath holds Mix1 and the right Mix2. The colour object in each bath
                // starts white and inactive.
                bath._colorInBathGO = Colour("InBath" + side, bath.gameObject, side == "L" ? ColorType.Mix1 : ColorType.Mix2, Color.white);
                bath._colorInBathGO.SetActive(false);
                colours.Add(bath._colorInBathGO);
                TestUtils.Set(palette, "_bath" + side, bath.gameObject);
            }
            TestUtils.Set(palette, "_colorsGoList", colours);

            var tile = Scene.Child("Tile01", editor);
            tile.AddComponent<PanelTileContainer>();
            // StampsATileAndDragsIt expects the stamped clone at this same position, (-2, 0, 0).
            tile.transform.position = new Vector3(-2, 0, 0);
            TestUtils.Set(editor.GetComponent<PanelTiles>(), "_tilesGoList", new List<GameObject> { tile });

            var popup = editor.transform.Find("CharacterEditorPopup").gameObject;
            var main = Scene.Child("EditorMain", popup).AddComponent<EditorMain>();
            TestUtils.Set(main, "_leftPanelList", new List<GameObject>());
            TestUtils.Set(main, "_rightPanelList", new List<GameObject>());
            TestUtils.Set(main, "_buttons", new GameObject[0]);
            var drawArea = Scene.Child("DrawArea", Scene.Child("DrawAreaPanel", popup)).AddComponent<UITexture>();
            drawArea.bottomAnchor.absolute = 100;
            Scene.Child("AttachRoot", drawArea.gameObject);
            foreach (var name in new[] { "Back_Home", "Unwrap", "Print" })
            {
                Scene.Child(name, popup);
            }
        }

        /// <summary>
        /// Each phase gets its own frame: Began at from, Moved to to, then Ended at to. After that
        /// the touches are cleared and one more frame runs, so no touch lingers into the next
        /// action.
        /// </summary>
        private static void Stroke(Vector2 from, Vector2 to)
        {
            EngineHost.Touch(TouchPhase.Began, from);
            EngineHost.Step();
            EngineHost.Touch(TouchPhase.Moved, to);
            EngineHost.Step();
            EngineHost.Touch(TouchPhase.Ended, to);
            EngineHost.Step();
            EngineHost.ClearTouches();
            EngineHost.Step();
        }

        /// <summary>
        /// The ray origin of the UI camera gives the world point under a screen position, with z
        /// set to 0. The tile test uses the difference of two such points as the expected drag
        /// offset.
        /// </summary>
        private static Vector3 World(Vector2 screen)
        {
            var ray = GameObject.Find("UI Root/Camera").GetComponent<Camera>().ScreenPointToRay(screen);
            return new Vector3(ray.origin.x, ray.origin.y, 0);
        }

        private static T Tool<T>(string name) where T : Component
        {
            return GameObject.Find("CharacterEditor/" + name).GetComponent<T>();
        }

        private UITexture DrawArea
        {
            get { return _attachRoot.parent.GetComponent<UITexture>(); }
        }

        /// <summary>
        /// Clones are named after their prefab with "(Clone)" appended, so a prefix match picks out
        /// one tool's strokes.
        /// </summary>
        private Color[] StrokeColours(string prefab)
        {
            return _attachRoot.Cast<Transform>().Where(t => t.name.StartsWith(prefab)).Select(t => t.GetComponent<UIWidget>().color).ToArray();
        }

        [Fact]
        public void PaintsFromTouchesWithTheChosenToolAndColour()
        {
            // No tool is clicked before the first stroke, so the PenStroke assertion also shows
            // that Pen is active when the editor opens.
            Tool<PanelColorContainer>("Blue").ColorContainerClick();
            Stroke(new Vector2(600, 300), new Vector2(700, 300));
            Tool<PanelToolContainer>("ThickBrush").OnClick();
            Stroke(new Vector2(600, 400), new Vector2(700, 400));
            Tool<PanelToolContainer>("Eraser").OnClick();
            Stroke(new Vector2(600, 500), new Vector2(700, 500));

            Assert.All(new[] { "PenStroke", "ThickStroke", "EraserStroke" }, prefab => Assert.NotEmpty(StrokeColours(prefab)));
            // Blue stays selected through the tool change, so both pen and thick strokes are blue.
            // The eraser keeps its white.
            Assert.All(StrokeColours("PenStroke").Concat(StrokeColours("ThickStroke")), c => Assert.Equal(Color.blue, c));
            Assert.All(StrokeColours("EraserStroke"), c => Assert.Equal(Color.white, c));
            Assert.Contains(Object.FindObjectOfType<MasterAudio>().PlayingSounds, s => s.Key == "EraserDraw");

            // Picking Pen again is expected to leave no stroke objects under AttachRoot while the
            // draw area holds a texture.
            Tool<PanelToolContainer>("Pen").OnClick();
            Assert.Equal(0, _attachRoot.childCount);
            Assert.NotNull(DrawArea.mainTexture);
        }

        [Fact]
        public void TheToolAndTilePanelsAnswerAgainOnceTheEditorIsShownAgain()
        {
            // Hiding and showing the editor once more comes before any use. The assertions below
            // then check that the tools, tiles and colours still respond.
            _editor.SetActive(false);
            _editor.SetActive(true);

            Tool<PanelToolContainer>("ThickBrush").OnClick();
            Stroke(new Vector2(600, 300), new Vector2(700, 300));
            Assert.NotEmpty(StrokeColours("ThickStroke"));

            // SendMessage calls OnPress on every component of Tile01 that has it, the way a press
            // on the panel object would.
            Tool<Transform>("Tile01").SendMessage("OnPress", true);
            Assert.NotNull(_attachRoot.Find("Flower(Clone)"));

            // Pressing a colour after a tile takes the last tool up again, in that colour.
            Tool<Transform>("Blue").SendMessage("OnPress", true);
            Tool<PanelColorContainer>("Blue").ColorContainerClick();
            Stroke(new Vector2(600, 400), new Vector2(700, 400));
            Assert.NotEmpty(StrokeColours("ThickStroke"));
            Assert.All(StrokeColours("ThickStroke"), c => Assert.Equal(Color.blue, c));
        }

        [Fact]
        public void MixesColoursInTheBaths()
        {
            var bath = Tool<PanelColorBath>("BathL");
            Tool<PanelColorContainer>("Red").ColorContainerClick();
            // The bath is clicked once after Red and once after Blue. Both the container's stored
            // colour and its sprite must equal ColorBlender's blend of the two.
            bath.ColorBathClick();
            Tool<PanelColorContainer>("Blue").ColorContainerClick();
            bath.ColorBathClick();

            Assert.Equal(ColorBlender.Blend(Color.red, Color.blue), bath._colorInBathGO.GetComponent<PanelColorContainer>()._color);
            Assert.Equal(ColorBlender.Blend(Color.red, Color.blue), bath._colorInBathGO.GetComponent<UISprite>().color);
        }

        [Fact]
        public void StampsATileAndDragsIt()
        {
            Tool<Transform>("Tile01").SendMessage("OnPress", true);
            var tile = _attachRoot.Find("Flower(Clone)");
            Assert.Equal(new Vector3(-2, 0, 0), tile.position);

            // The drag runs from (640, 360) to (712, 432). The tile must move by the world offset
            // between those two screen points, starting from (-2, 0, 0).
            Stroke(new Vector2(640, 360), new Vector2(712, 432));
            Assert.Equal(World(new Vector2(712, 432)) - World(new Vector2(640, 360)) + new Vector3(-2, 0, 0), tile.position);
        }

        [Fact]
        public void TakesAPhotoAndPlacesAGalleryPicture()
        {
            // Opening the camera and pressing the shot button places a Photo under AttachRoot and
            // removes the camera view. The photo's green channel must be 0.5 to two decimal
            // places.
            _main.ActivateCamera();
            EngineHost.Step();
            Object.FindObjectOfType<PhotoCameraView>().OnShotButtonPressed();
            EngineHost.Step();
            var photo = _attachRoot.Find("Photo").GetComponent<UITexture>();
            Assert.Equal(0.5f, ((Texture2D)photo.mainTexture).GetPixel(0, 0).g, 2);
            Assert.Null(Object.FindObjectOfType<PhotoCameraView>());
            // The assertion expects a 72-pixel horizontal drag to leave the photo at x = 1.
            Stroke(new Vector2(640, 360), new Vector2(712, 360));
            Assert.Equal(1f, photo.transform.position.x, 3);

            // Forty frames pass before each gallery request. The first request is cancelled and
            // the second succeeds. The single-match assertion shows that the cancelled one added
            // no picture.
            EngineHost.Step(40);
            _main.SelectPictureFromGallery();
            EtceteraAndroidManager.albumChooserCancelled();
            EngineHost.Step(40);
            _main.SelectPictureFromGallery();
            var path = Path.Combine(Application.temporaryCachePath, "album.png");
            // A 4 by 2 PNG is written to the temporary cache and handed back as the chosen album
            // file.
            File.WriteAllBytes(path, new Texture2D(4, 2).EncodeToPNG());
            EtceteraAndroidManager.albumChooserSucceeded(path);
            Assert.Single(_attachRoot.Cast<Transform>(), t => t.name == "Picture(Clone)");
            var picture = _attachRoot.Find("Picture(Clone)").GetComponent<UITexture>();
            Assert.Equal(4, picture.mainTexture.width);
            // The placed picture keeps the 2:1 shape of the 4 by 2 image.
            Assert.Equal(2 * picture.height, picture.width);
        }

        [Fact]
        public void SavesTheSkinLoadsItAgainResetsAndPrints()
        {
            Stroke(new Vector2(600, 300), new Vector2(700, 300));
            // No prefabs are registered for CHA_Nobody. Save still has to write CHA_Aglaia's skin
            // file after this call.
            _main.EditCharacter("CHA_Nobody");
            _main.Save();
            Assert.True(File.Exists(Skin));

            _main.EditCharacter("CHA_Aglaia");
            Assert.NotNull(DrawArea.mainTexture);

            var gallery = Path.Combine(Application.persistentDataPath, "Gallery");
            // Files already in the gallery are counted first (0 if the folder is missing), so the
            // +1 check holds whatever earlier runs left there.
            var printed = Directory.Exists(gallery) ? Directory.GetFiles(gallery).Length : 0;
            _main.Print();
            // Print only has to send OnPrintPressed to the FSM. The test itself saves the print
            // texture to the gallery to check that path.
            Assert.Contains(Object.FindObjectOfType<FSMOwner>().SentEvents, e => e.Key == "OnPrintPressed");
            TextureUtils.SaveToGallery(_main.Controller.GetPrintTexture(true), _main.CharName);
            Assert.Equal(printed + 1, Directory.GetFiles(gallery).Length);

            // Reset must delete the skin file and clear the draw area's texture.
            _main.Reset();
            Assert.False(File.Exists(Skin));
            Assert.Null(DrawArea.mainTexture);
        }
    }
}
