namespace SOLNOTEC.SDK
{
    // what owns the SDK devices : handed in by the program that uses the library
    public interface ICPLLCOwner
    {
        /// <summary>
        /// Copied into the second value of every list entry.
        /// </summary>
        string coverType { get; }
    }
}
