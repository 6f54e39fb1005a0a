/*
 * Reports each press of the attached UIButton to the stats collector under the configured name, or
 * under the button object's name when none is set.
 */
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Statistics
{
    [RequireComponent(typeof(UIButton))]
    class ButtonStatEvent : SceneObject
    {
        [SerializeField]
        string _buttonName;

        [UnityDI.Dependency]
        public StatsCollector StatsCollector { private get; set; }

        public override void Awake()
        {
			base.Awake();
            
	        var button = GetComponent<UIButton>();

	        if (string.IsNullOrEmpty(_buttonName))
	        {
		        _buttonName = button.name;
	        }
	        button.AddListener(OnButtonPressed);
        }

        void OnButtonPressed()
        {
            StatsCollector.ButtonPush(_buttonName);
        }
    }
}
