/*
 * Input event kinds with implicit values, from onClick at 0 to onShake at 4.
 */
namespace garnotix.units
{
    public enum EventMessageType
    {
        onClick,
        onDoubleClick,
        onDrag,
        onKeyPress,
        onShake
    }
}
