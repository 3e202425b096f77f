// Stand-in for the Tango SDK: the one type that src/Tango/TangoEnums.cs uses.
namespace Tango
{
    public class TangoEnums
    {
        public enum TangoCoordinateFrameType
        {
            TANGO_COORDINATE_FRAME_START_OF_SERVICE,
            TANGO_COORDINATE_FRAME_DEVICE
        }
    }
}
