// Stands in for the Google Play Games plugin: configuration and activation, with nothing to connect to.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static BasicApi.PlayGamesClientConfiguration Config;
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { Config = config; }
		public static void Activate() { }
	}
}
