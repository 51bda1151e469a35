/*
 * Serializable music and sound flags. Both default to false in a new struct.
 */
namespace Drasarex.MB.Data
{
    [System.Serializable]
    public struct SettingsData
    {
        public bool isMusicEnabled;
        public bool isSoundEnabled;
    }
}
