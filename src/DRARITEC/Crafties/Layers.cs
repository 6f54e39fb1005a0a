/*
 * Names the project's Unity layers as shared static Layer objects and builds combined raycast
 * masks from them. Each Layer stores only its name at construction and resolves its index and bit
 * mask through LayerMask on the first read of LayerIndex or Mask, then caches both. GroundMask,
 * MovableMask and ClickMask OR the single-layer masks together, so each call triggers that lazy
 * lookup for every layer it uses.
 */
using System;
using UnityEngine;

namespace DRARITEC.Crafties
{
    public static class Layers
    {
        public static Layer IgnoreRaycast = new Layer("Ignore Raycast");
        public static Layer Water = new Layer("Water");
        public static Layer Default = new Layer("Default");
        public static Layer Static = new Layer("Static");
        public static Layer Blocker = new Layer("Blocker");
        public static Layer CharStand = new Layer("CharStand");
        public static Layer Characters = new Layer("Characters");
        public static Layer Props = new Layer("Props");
        public static Layer Props3D = new Layer("Props3D");
        public static Layer Drag = new Layer("Drag");
        public static Layer Drop = new Layer("Drop");
        public static Layer Tap = new Layer("Tap");
        public static Layer SpaceChecker = new Layer("SpaceChecker");
        public static Layer ClickEvent = new Layer("ClickEvent");
        public static Layer UI = new Layer("UI");

        /// <summary>
        /// Worked example: if Default were index 0 and Static index 8, the result is 1 | 256 = 257.
        /// </summary>
        public static int GroundMask()
        {
            return Default.Mask | Static.Mask;
        }

        public static int MovableMask()
        {
            return Characters.Mask | Props.Mask | Props3D.Mask;
        }

        /// <summary>
        /// Covers everything MovableMask covers, plus Blocker and ClickEvent.
        /// </summary>
        public static int ClickMask()
        {
            return Characters.Mask | Props.Mask | Props3D.Mask | Blocker.Mask | ClickEvent.Mask;
        }

        /// <summary>
        /// Holds one layer name and caches its index and mask. Static field initializers build
        /// these objects, while the LayerMask lookup waits until first use.
        /// </summary>
        public class Layer
        {
            private string name;
            private int index;
            private int mask;
            private bool inited;

            public Layer(string name)
            {
                this.name = name;
                inited = false;
                if (index == -1)
                {
                    throw new Exception("No layer specified for " + name);
                }
            }

            /// <summary>
            /// The inited flag makes the lookup run once per Layer object. Later reads return the
            /// cached values even if they came from a name that did not resolve.
            /// </summary>
            private void Init()
            {
                if (!inited)
                {
                    // LayerMask.NameToLayer returns -1 when the name is not defined in the
                    // project's layer settings.
                    index = LayerMask.NameToLayer(name);
                    mask = LayerMask.GetMask(name);
                    inited = true;
                }
            }

            public string Name
            {
                get { return name; }
            }

            /// <summary>
            /// Reading this property triggers the lookup on first access.
            /// </summary>
            public int LayerIndex
            {
                get
                {
                    Init();
                    return index;
                }
            }

            /// <summary>
            /// This is a bit mask with one bit set at the layer's index, suitable for OR-ing with
            /// other masks and passing to raycasts.
            /// </summary>
            public int Mask
            {
                get
                {
                    Init();
                    return mask;
                }
            }

            public override string ToString()
            {
                return name;
            }
        }
    }
}
