using System;

namespace DRARITEC.Crafties.Animation
{
    /// <summary>
    /// An effect an item plays after an interaction; onEnd is called when it is over.
    /// </summary>
    public interface IEffect
    {
        void Play(Action onEnd);
    }
}
