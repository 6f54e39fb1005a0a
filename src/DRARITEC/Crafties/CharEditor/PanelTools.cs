/*
 * Keeps the tool buttons and the current one. A button's Activated event selects its tool: all
 * tools are disabled, the chosen one is enabled with the palette's current color, and OnChangeTool
 * is raised. It also follows the palette: a new color retints or enables the current tool, and a
 * swatch press re-announces and re-enables it. These palette handlers use _currentTool, which
 * SetDefaultTool sets.
 */
using System;
using System.Collections.Generic;
using UnityDI.SceneObjectBinding;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
    [Serializable]
    public class PanelTools : SceneObject
    {
        public event Action<ToolType> OnChangeTool;

        [Dependency]
        public PanelPalette PanelPalette { private get; set; }

        private PanelToolContainer _currentTool;

        [SerializeField]
        private List<PanelToolContainer> _tools;

        public override void Awake ()
        {
            base.Awake ();        
            foreach (var tool in _tools)
            {
                tool.Init();
                tool.Activated += ActivatedEventHandler;            
            }
        }

        public void Start()
        {
            this.PanelPalette.OnDragColor += PanelPaletteOnDragColor;
            this.PanelPalette.OnChangeColor += PanelPaletteOnChangeColor;
        }

        public void OnDestroy()
        {
            this.PanelPalette.OnDragColor -= PanelPaletteOnDragColor;
            this.PanelPalette.OnChangeColor -= PanelPaletteOnChangeColor;

            foreach (var tool in _tools)
            {
                tool.Activated -= ActivatedEventHandler;
            }
        }

        public void DisableAllTools()
        {
            foreach (var tool in _tools)
            {
                if(tool != null)
                {
                    tool.Disable();
                }
            }
            // Disabling tools also disarms bath mixing.
            this.PanelPalette.ChangeColorMixCondition(false);
        }

        private void ActivatedEventHandler(ToolType toolType)
        {
            this.SelectTool(toolType);
        }

        private void PanelPaletteOnChangeColor(Color color)
        {
            // An active tool tweens to the new color; an inactive one is enabled with it.
            if (_currentTool.State)
            {
                _currentTool.SetColor(color);
            }
            else
            {
                _currentTool.Enable(color);
            }
        }

        private void PanelPaletteOnDragColor()
        {
            if(OnChangeTool != null)
            {
                OnChangeTool(_currentTool.Type);
            }
            _currentTool.Enable(this.PanelPalette.GetCurrentColor());
        }

        /// <summary>
        /// OnChangeTool fires before the others are disabled. Eraser clears all swatch highlights
        /// and stops; other tools re-mark the current swatch. An unmatched type does nothing.
        /// </summary>
        private void SelectTool(ToolType toolType)
        {
            foreach (var tool in _tools)
            {
                if (tool.Type != toolType)
                    continue;
                
                if (OnChangeTool != null)
                {
                    OnChangeTool(tool.Type);
                }
                DisableAllTools();
                _currentTool = tool;
                _currentTool.Enable(this.PanelPalette.GetCurrentColor());
                if( _currentTool.Type == ToolType.Eraser)
                {
                    this.PanelPalette.DisableAllColors();
                    return;
                }
                else
                {
                    PanelPalette.SetCurrentColor();
                }
            }
        }

        public void SetDefaultTool()
        {
            SelectTool(ToolType.Pen);
        }
    }
}
