namespace Tango
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Public permissions event listener delegate.
    /// </summary>
    /// <param name="permissionsGranted">True if the permissions are granted, false otherwise.</param>
    public delegate void PermissionsEvent(bool permissionsGranted);

    /// <summary>
    /// TangoCoordinateFramePair.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential)]
    public struct TangoCoordinateFramePair
    {
        /// <summary>
        /// Base frame.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public TangoEnums.TangoCoordinateFrameType baseFrame;

        /// <summary>
        /// Target frame.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public TangoEnums.TangoCoordinateFrameType targetFrame;
    }
}
