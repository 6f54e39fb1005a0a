using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    [Collection("Engine")]
    public class SmallWidgetTests
    {
        public SmallWidgetTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void ManualSpriteAnimationPicksTheFrameByIndex()
        {
            var go = new GameObject("Anim");
            var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            atlas.spriteList = new List<UISpriteData>
            {
                new UISpriteData { name = "idle1", width = 10, height = 10 },
                new UISpriteData { name = "walk0" },
                new UISpriteData { name = "idle0", width = 20, height = 30 },
            };
            var animation = go.AddComponent<UIManualSpriteAnimation>();
            var sprite = go.GetComponent<UISprite>();
            sprite.atlas = atlas;
            animation.namePrefix = "idle";
            EngineHost.Step();

            animation.Index = 1.9f;
            EngineHost.Step();
            Assert.Equal("idle1", sprite.spriteName);

            animation.Reset();
            Assert.Equal("idle0", sprite.spriteName);
            Assert.Equal(30, sprite.height);
        }

        [Fact]
        public void TweenSliderReachesItsValue()
        {
            var slider = new GameObject("Slider").AddComponent<UISlider>();
            slider.value = 0.2f;

            TweenSlider.Begin(slider.gameObject, 0.5f, 0.8f);
            EngineHost.Step(15);
            Assert.InRange(slider.value, 0.4f, 0.6f);

            EngineHost.Step(20);
            Assert.Equal(0.8f, slider.value);
        }

        [Fact]
        public void ToggleExKeepsTheBackgroundOppositeTheActiveSprite()
        {
            Ui.MakeCamera();
            var toggle = Ui.Box("Toggle", 0f, 0f, 100f, 100f).AddComponent<UIToggleEx>();
            toggle.activeSprite = new GameObject("Active").AddComponent<UISprite>();
            toggle.backgroundSprite = new GameObject("Background").AddComponent<UISprite>();
            EngineHost.Step();
            Assert.Equal(1f, toggle.backgroundSprite.alpha);

            Ui.Tap(0f, 0f);
            for (int i = 0; i < 20; i++)
            {
                // Each frame the two sprites' alphas add up to one, the fading one included.
                EngineHost.Step();
                Assert.Equal(1f, toggle.activeSprite.alpha + toggle.backgroundSprite.alpha, 4);
            }
            Assert.True(toggle.value);
            Assert.Equal(0f, toggle.backgroundSprite.alpha);
        }

        [Fact]
        public void SliderColorsFollowTheBar()
        {
            var go = new GameObject("Bar");
            var bar = go.AddComponent<UIProgressBar>();
            var colors = go.AddComponent<UISliderColors>();
            colors.sprite = go.AddComponent<UISprite>();
            colors.colors = new[] { Color.black, Color.white, Color.red };
            colors.sprite.alpha = 0.5f;
            bar.value = 0.75f;
            EngineHost.Step();

            Assert.Equal(new Color(1f, 0.5f, 0.5f, 0.5f), colors.sprite.color);
        }

        [Fact]
        public void LanguageSelectionListsTheLanguagesAndSetsThePickedOne()
        {
            Localization.language = "English";
            var list = new GameObject("Languages").AddComponent<LanguageSelection>().GetComponent<UIPopupList>();
            EngineHost.Step();
            Assert.Equal(new[] { "English", "Russian" }, list.items);
            Assert.Equal("English", list.value);

            list.value = "Russian";
            Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
            Assert.Equal("Ошибка", Localization.Get("ERROR"));
            Localization.language = "English";
        }

        [Fact]
        public void WindowAutoYawTurnsWithTheViewportX()
        {
            Ui.MakeCamera();
            var window = new GameObject("Window");
            window.transform.position = new Vector3(320f, 0f, 0f);
            window.AddComponent<WindowAutoYaw>();
            EngineHost.Step();

            Assert.Equal(10f, window.transform.localEulerAngles.y, 3);
        }
    }
}
