/*
 * Steering input that can be shown, hidden and asked for a steering factor.
 */
namespace Cars.PlayerInput
{
	public interface ISteeringMechanism
	{
		void Show();

		void Hide();

		float CalculateSteeringFactor();
	}
}
