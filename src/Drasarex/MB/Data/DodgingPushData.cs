/*
 * Tuning values that DB reads from the first row of the dodging-push sheet.
 */
namespace Drasarex.MB.Data
{
	public class DodgingPushData
	{
		public float SliderSpeed;
		public float DeadZoneFallSpeed;
		public int SafeZonePercent;
		public int PlatformSpawnRate;
	}
}
