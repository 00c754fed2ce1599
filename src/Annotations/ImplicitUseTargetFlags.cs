/*
 * Bit flags for a target, its members, or both, which combine with bitwise OR.
 */
namespace Mp3Cutter.Annotations {
    #region ReSharper

    [System.Flags]
    public enum ImplicitUseTargetFlags {
        /// <summary>
        /// Equals Itself, whose value is 1.
        /// </summary>
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members,
    }

    #endregion
}
