namespace Cars.Camera
{
	/// Interface for camera special effects to be applied after CameraController;
	/// be aware that camera tracking target object is never updated 
	/// (at least at the instance when subject is destroyed)
	public interface ICameraEffect
	{
		/// <summary>
		/// Receives the controller whose camera it alters and the tracked car.
		/// </summary>
		void Apply(CameraController controller, Car car);
	}
}
