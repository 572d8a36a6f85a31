namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// Callback interface for asynchronous results.
	/// </summary>
	public interface ResultCallback<R> where R : Result
	{
		/// <summary>
		/// R is constrained to Result, so getStatus is always available here.
		/// </summary>
		void onResult(R result);
	}
}
