/*
 * Two layout modes with implicit values, VERTICAL 0 and HORIZONTAL 1.
 */
namespace Percent
{
    public enum Mode
    {
        VERTICAL,
        HORIZONTAL,
    }
}
