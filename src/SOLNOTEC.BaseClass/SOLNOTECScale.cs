/*
 * An empty class with no members, so its instances carry no state.
 */
namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECScale
    {
    }
}
