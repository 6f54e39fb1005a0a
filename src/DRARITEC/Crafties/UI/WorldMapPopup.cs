namespace DRARITEC.Crafties.UI
{
    /// <summary>
    /// The map the player picks a location on. Purchases are made from it, so their results are
    /// shown only while it is loaded.
    /// </summary>
    public class WorldMapPopup : Popup
    {
        public static bool WorldMapLoaded { get; private set; }

        public override void Awake()
        {
            base.Awake();
            WorldMapLoaded = true;
        }

        private void OnDestroy()
        {
            WorldMapLoaded = false;
        }
    }
}
