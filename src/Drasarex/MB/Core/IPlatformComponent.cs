/*
 * Lets an implementing type return a Platform through GetPlatform.
 */
namespace Drasarex.MB.Core
{
    public interface IPlatformComponent
    {
        Platform GetPlatform();
    }
}
