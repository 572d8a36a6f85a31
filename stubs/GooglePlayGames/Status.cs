// Stand-in for the Google Play services Android binding: the status type that the game's
// Result interface names. Nothing in the game reads one, so it holds nothing.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
