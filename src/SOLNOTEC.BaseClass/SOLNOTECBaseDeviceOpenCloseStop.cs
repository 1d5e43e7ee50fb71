/*
 * Derives from the base device without adding any member of its own.
 */
namespace SOLNOTEC.BaseClass
{
    public class SOLNOTECBaseDeviceOpenCloseStop : SOLNOTECBaseDevice
    {
    }
}
