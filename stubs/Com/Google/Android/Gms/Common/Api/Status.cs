// Stand-in for com.google.android.gms.common.api.Status as the Play Games plugin's Java bindings
// name it (src/Com/Google/Android/Gms/Common/Api/Result.cs). Declaration only.

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
