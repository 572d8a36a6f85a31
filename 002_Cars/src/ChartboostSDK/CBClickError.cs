/*
 * Reasons an ad click can fail: invalid or unrecognized URI, age gate failure or internal error.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum		CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal,
	}
}
