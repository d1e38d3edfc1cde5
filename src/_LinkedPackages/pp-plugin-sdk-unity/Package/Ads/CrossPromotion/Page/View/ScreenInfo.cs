/*
 * Declares an internal ScreenOrientation enum with VERTICAL 0 and HORIZONTAL 1.
 */
namespace Percent.View
{
    using UnityEngine;
    using DeviceOrientation = UnityEngine.DeviceOrientation;

    enum ScreenOrientation { VERTICAL, HORIZONTAL }
}
