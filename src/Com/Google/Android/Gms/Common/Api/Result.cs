/*
 * Contract for operation results: every implementer reports its outcome as a Status.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}
}
