/*
 * Chooses between a local and a remote source for asset bundles.
 */
namespace Drasarex.MB.Core
{
    public enum AssetBundlesSource
    {
        Local,
        Remote
    }
}
