/*
 * A serializable pair holding the best score and the most recent score.
 */
namespace Drasarex.MB.Data
{
    [System.Serializable]
    public struct ScoreData
    {
        public int highScore;
        public int lastScore;
    }
}
