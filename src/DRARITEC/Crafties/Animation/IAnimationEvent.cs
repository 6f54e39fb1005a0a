namespace DRARITEC.Crafties.Animation
{
    /// <summary>
    /// An event bound to an animator state: Enter and Leave run when the state is entered and left,
    /// Execute once its normalized time reaches TimeToPlay.
    /// </summary>
    public interface IAnimationEvent
    {
        string AnimationName { get; }

        float TimeToPlay { get; }

        void Enter();

        void Execute();

        void Leave();
    }
}
