// Stand-in for the Unity engine: the stand-in-only physics call (Unity's wheels find their slip on the ground).
namespace UnityEngine
{
	public static partial class StandIn
	{
		// What the wheel's GetGroundHit reports from now on as its forward and sideways slip.
		public static void SetWheelSlip(WheelCollider wheel, float forwardSlip, float sidewaysSlip)
		{
			wheel.forwardSlip = forwardSlip;
			wheel.sidewaysSlip = sidewaysSlip;
		}
	}
}
