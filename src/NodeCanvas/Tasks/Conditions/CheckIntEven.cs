/*
 * Passes when the blackboard integer valueA is even. OnCheck tests valueA.value % 2 == 0, which
 * also holds for negatives, since -4 % 2 is 0 while -3 % 2 is -1.
 */
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
    [Category("DRARITEC/Blackboard")]
    public class CheckIntEven : ConditionTask
    {
        [BlackboardOnly]
        public BBParameter<int> valueA;

        protected override string info
        {
            get { return valueA + " is even"; }
        }

        protected override bool OnCheck()
        {
            return valueA.value % 2 == 0;
        }
    }
}
