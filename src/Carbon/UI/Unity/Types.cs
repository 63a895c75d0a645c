namespace Carbon.UI.Unity {
    public enum HorizontalDirection {
        /// <summary>
        /// Zero is the default, so a field that is never assigned reads as Disable.
        /// </summary>
        Disable        = 0,
        LeftToRight    = 1,
        RightToLeft    = 2
    }

    public enum ScrollDirection {
        /// <summary>
        /// Zero is the default, so a field that is never assigned reads as NotSet.
        /// </summary>
        NotSet         = 0,
        Horizontal     = 1,
        Vertical       = 2
    }
}
