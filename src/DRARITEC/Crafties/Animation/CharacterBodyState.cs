namespace DRARITEC.Crafties.Animation
{
    /// <summary>
    /// The name is the Animator bool that SetBodyState raises; the two lying states raise Lie, and
    /// LieLeft tells the side. The saved state keeps the number, so new members go at the end.
    /// </summary>
    public enum CharacterBodyState
    {
        Unknown,
        Stand,
        Sit,
        LieLeft,
        LieRight,
        PlayingContrabass,
        Brooding,
        Fishing
    }
}
