/*
 * Flag values, each a distinct power of two, that combine with bitwise OR.
 */
namespace Mp3Cutter.Annotations {
    #region ReSharper

    [System.Flags]
    public enum ImplicitUseKindFlags {
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
        /// <summary>
        /// Equals 7, which leaves out the value 8.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    }

    #endregion
}
