/*
 * An empty camera interface that declares no members.
 */
namespace ZalvaFen.GameCamera
{
    public interface ICamera
    {
    }
}
