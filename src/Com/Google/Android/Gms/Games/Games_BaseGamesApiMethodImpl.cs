using System;

using Com.Google.Android.Gms.Games;
using Com.Google.Android.Gms.Common.Api;

using Google.Developers;

namespace Com.Google.Android.Gms.Games
{
    /// <summary>
    /// Base games API method impl.
    /// </summary>
    public class Games_BaseGamesApiMethodImpl<R> : global::Google.Developers.JavaObjWrapper
		where R : global::Com.Google.Android.Gms.Common.Api.Result
    {

	// The com.google.android.gms.games.Games$BaseGamesApiMethodImpl java class object.
	private const string CLASS_NAME = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";

	/// <summary>
	/// Initializes a new instance of the <see cref="global::Com.Google.Android.Gms.Games.Games_BaseGamesApiMethodImpl"/> class.
	/// </summary>
	/// <param name='ptr'>
	/// The pointer to the underlying Java object.
	/// </param>
	public Games_BaseGamesApiMethodImpl(IntPtr ptr) : base(ptr)
	{
	}
	

	/// <summary>
	/// Initializes a new instance of the <see cref="global::Com.Google.Android.Gms.Games.Games_BaseGamesApiMethodImpl"/> class.
	/// </summary>
	/// <param name='arg_GoogleApiClient_1'>
	/// Argument 1
    /// <java-name>
    /// com/google/android/gms/common/api/GoogleApiClient
    /// </java-name>
	/// </param>
	public Games_BaseGamesApiMethodImpl(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1) : base()
	{
    // This builds the Java-side com/google/android/gms/games/Games$BaseGamesApiMethodImpl object
    // around the given client. The IntPtr constructor instead wraps an existing one.
    CreateInstance(CLASS_NAME, new object[] { arg_GoogleApiClient_1 });
    }
    }
}
