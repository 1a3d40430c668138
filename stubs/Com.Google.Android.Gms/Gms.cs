// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms): the types the vendored Play Games fragments in src name and do not declare.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class GoogleApiClient { }

    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
