/*
 * Checks that Escape clicks the button of the most recently added back-button handler, and, once
 * that object is destroyed, the one added before it.
 */
using System.Collections.Generic;
using DRARITEC.Crafties.UI;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.CharPanel
{
    [Collection("Engine")]
    public class BackButtonTests
    {
        public BackButtonTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void EscapeClicksTheTopmostBackButton()
        {
            var clicked = new List<string>();
            // The test reads the UIButton right after adding AndroidBackButtonHandler, so it
            // depends on the handler bringing a UIButton with it.
            GameObject Button(string name)
            {
                var go = new GameObject(name);
                go.AddComponent<AndroidBackButtonHandler>();
                go.GetComponent<UIButton>().AddListener(() => clicked.Add(name));
                EngineHost.Step();
                return go;
            }
            void Escape()
            {
                // The key is held for one frame and released in the next, giving one press per
                // call.
                EngineHost.SetKey(KeyCode.Escape, true);
                EngineHost.Step();
                EngineHost.SetKey(KeyCode.Escape, false);
                EngineHost.Step();
            }

            Button("Map");
            var popup = Button("Popup");
            Escape();
            // Object.Destroy takes effect at the end of the frame, so a step runs before the
            // second Escape.
            Object.Destroy(popup);
            EngineHost.Step();
            Escape();

            // The later Popup must be clicked first, then Map, each once.
            Assert.Equal(new[] { "Popup", "Map" }, clicked);
        }
    }
}
