/*
 * Plain holder for one play session's health, rhythm, zone and retry state.
 */
namespace Drasarex.MB.Core
{

	public class SessionData
	{
		public int maxHealth;
		public int currentHealth;
		public int rhythmEarned;
		public int startRhythmCount;
		public int currentZone;
		public bool isRetried;
	}
}
