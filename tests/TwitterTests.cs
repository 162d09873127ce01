/*
 * Runs the tweet flows end to end against the local services: connect by PIN, post a picture or a
 * movie, search, disconnect, chunked upload, and status-code mapping. A typical test starts the
 * services, clears any stored tokens, starts a scene, and then goes through Connect. Connect
 * fetches the authorize page that the game opened and types the PIN it finds there. Search then
 * reads back from the services what was actually posted. The config file and stored tokens are
 * shared between tests, so each test rewrites or clears them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using TwitterAPIKit;
using UnityEngine;
using UnityEngine.UI;
using WWWKit;
using WWWKit.Authenticators;
using Xunit;

public class TwitterTests
{
	const string Scene = "Customizer";

	// Answers "Connect account?" with yes, reads the PIN on the authorize page that OpenURL printed and types it.
	static string Connect(string wrongPin = null)
	{
		var log = Play.Run("click Y E S", "wait 0.2");
		var url = Regex.Match(log, "OpenURL: https://(\\S+)").Groups[1].Value;
		var page = new WebClient().DownloadString(Environment.GetEnvironmentVariable("GAME_SERVICES") + "/" + url);
		if (wrongPin != null)
			log += Play.Run("type PinText " + wrongPin, "click O K", "wait 0.2", "click O K");
		return log + Play.Run("type PinText " + Regex.Match(page, "oauth_pin\">(\\d+)").Groups[1].Value, "click O K", "wait 0.2");
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<InputField>().text;
	}

	// The tweets the services keep whose text has all the words, with the types of their media.
	static List<string> Search(string words)
	{
		TwitterRestResponse found = null;
		// The callback fills found; two frames give the request time to finish before it is read.
		TwitterAPI.Instance.SearchTweets(words, r => found = r);
		Play.Run("frames 2");
		Assert.True(found.Success());
		// Turns each status into "text: media types", for example "Booth [picture] ★one★: photo".
		return ((List<object>)found.ContainsAtKey("statuses")).Cast<Dictionary<string, object>>()
			.Select(t => t["text"] + ": " + string.Join(",", ((List<object>)((Dictionary<string, object>)t["entities"])["media"]).Cast<Dictionary<string, object>>().Select(m => m["type"]))).ToList();
	}

	static string StartConnected()
	{
		Play.StartServices();
		// Clears any saved token so that each test starts unconnected.
		TwitterAPI.ClearPlayerPrefsStorage();
		Play.Start(Scene);
		TwitterMessageHelper.StartAuthProcess();
		return Connect();
	}

	[Fact]
	public void PictureTweetConnectsWithThePinThenPosts()
	{
		Play.StartServices();
		// StartServices writes "{}" only on its first call, so the config is rewritten afterwards
		// to get this tweet text into the post box.
		File.WriteAllText(Play.ConfigPath, "{\"twitterImageTweet\": \"My own hero\"}");
		TwitterAPI.ClearPlayerPrefsStorage();
		Play.Start(Scene);
		UpdateController.Instance.RetrieveVersionUpdates(null);
		Play.Run("wait 1", "click Start", "wait 4", "click ScreenshotMode", "wait 1", "click TakeScreenshot", "wait 0.5", "click UploadScreenshot");
		Assert.Contains("text = \"My own hero\"", Play.Run("show TweetText"));
		Assert.Contains("Connect account?", Play.Run("click O K"));

		var log = Connect("0000000");
		// The wrong PIN produces a 401 message box. The correct PIN then stores a token beginning
		// "100-" and a token secret.
		Assert.Contains("message box:  / 401 Authorization Required", log);
		Assert.Matches("^100-", PlayerPrefs.GetString("tw_t"));
		Assert.NotEmpty(PlayerPrefs.GetString("tw_ts"));
		Assert.Equal("My own hero", Text("TweetText"));

		// An empty text is refused: the error box, then the post box again for another go.
		log = Play.Run("type TweetText", "click O K", "wait 0.2");
		Assert.Contains("There was a big error! Sorry!", log);
		// The search shows what was posted: parentheses became brackets and asterisks became
		// stars.
		Play.Run("click O K", "type TweetText Booth (picture) *one*", "click O K", "wait 0.2");
		Assert.Null(GameObject.Find("TweetText"));
		Assert.Contains("Booth [picture] ★one★: photo", Search("booth picture"));

		bool? answer = null;
		// Answering NO returns false and keeps the account connected. TwitterDisconnect then
		// removes the token, so the next upload asks to connect again.
		TwitterMessageHelper.AskToClearAuth(a => answer = a);
		Play.Run("click N O");
		Assert.False(answer);
		Assert.True(TwitterMessageHelper.IsAuthenticated());
		Play.Run("click TwitterDisconnect");
		Assert.False(PlayerPrefs.HasKey("tw_t"));
		Assert.Contains("Connect account?", Play.Run("click UploadScreenshot", "click O K"));
	}

	[Fact]
	public void MovieTweetFromTheScreeningRoomIsConvertedAndPostedInChunks()
	{
		Play.StartServices();
		File.WriteAllText(Play.ConfigPath, "{\"twitterVideoTweet\": \"Movie night\"}");
		TwitterAPI.ClearPlayerPrefsStorage();
		Play.Start("MovieMakerMenu");
		UpdateController.Instance.RetrieveVersionUpdates(null);
		MovieMakerMenu.LoadScenario(ScenarioCollection.Instance.Scenarios[0]);
		Play.Run("load MovieMakerCharacter");
		// A 0.5 s recording limit lets the recording finish within the 2.5 s wait.
		UnityEngine.Object.FindObjectOfType<ControllerCamera>().MaxRecordingTime = 0.5f;
		Assert.Contains("Connect account?", Play.Run("wait 2.5", "click Tweet", "click O K"));
		Connect();
		Assert.Equal("Movie night", Text("TweetText"));

		// Leaving the screening room at once loses nothing: the movie is converted within the click.
		var log = Play.Run("click O K", "click Replay", "frames 6");
		Assert.Contains("tweet posted", log);
		// Exactly one mp4 is left in the upload folder, which shows the movie was converted before
		// the scene changed.
		Assert.Single(Directory.GetFiles(Path.Combine(Play.DataDir, "UploadMedia", "MovieMaker"), "*.mp4"));
		Assert.Contains("Movie night: video", Search("movie night"));
	}

	[Fact]
	public void PostsCallBackWithTheOutcomeAndASearchKeepsItsAmpersandAndHash()
	{
		StartConnected();
		var outcomes = new List<bool>();
		string png = Path.Combine(Play.DataDir, "shot.png"), avi = Path.Combine(Play.DataDir, "take.avi");
		// An eight-byte file is enough for the image post. The avi is a 0.2 s, 32×32 clip
		// generated by ffmpeg.
		File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
		Assert.True(MovieMakerGameController.RunFfmpeg("-nostdin -y -loglevel error -f lavfi -i color=s=32x32:d=0.2 \"" + avi + "\""));
		TwitterMessageHelper.TweetImage(png, outcomes.Add);
		Play.Run("type TweetText Fish & chips #1", "click O K", "wait 0.2");
		TwitterMessageHelper.TweetVideo(avi, outcomes.Add);
		Play.Run("type TweetText Fish & chips #2", "click O K", "frames 6");
		// Both callbacks report success, in the order they were posted. The search lists the
		// newest post first, and the '&' and '#' in the query reach the services unchanged.
		Assert.Equal(new[] { true, true }, outcomes);
		Assert.Equal(new List<string> { "Fish & chips #2: video", "Fish & chips #1: photo" }, Search("fish & chips #"));
	}

	[Fact]
	public void ChunkedUploadSendsEveryPartAndFinalizes()
	{
		StartConnected();
		// 1200 × 1024 = 1,228,800 random bytes; seed 1 makes the content the same on every run.
		var file = new byte[1200 * 1024];
		new System.Random(1).NextBytes(file);
		TwitterUploadMediaResponse done = null;
		TwitterAPI.Instance.UploadMediaChunked(file, r => done = r);
		Play.Run("frames 8");
		Assert.True(done.Success());
		Assert.Equal(HttpStatusCode.Created, done.StatusCode());
		// ContainsAtKey returns an object, so the expected length is cast to long to compare equal
		// with the boxed size.
		Assert.Equal((long)file.Length, done.ContainsAtKey("size"));
	}

	[Fact]
	public void EngineStatusLinesMapToCodes()
	{
		Play.StartServices();
		Play.Start(Scene);
		TwitterOAuthTokenResponse ok = null, refused = null;
		TwitterAPI.Instance.RequestToken(r => ok = r);
		// A client signed with the wrong consumer secret must come back as Unauthorized, while the
		// game's own request gets OK.
		var client = new WWWClient(TwitterAPI.REST_API_BASE_URL) { Authenticator = OAuth1Authenticator.ForRequestToken("localconsumerkey", "wrong") };
		TwitterAPI.Instance.StartCoroutine(client.Execute<TwitterOAuthTokenResponse>(new WWWRequest("oauth/request_token", HttpMethod.POST), r => refused = r));
		Play.Run("frames 3");
		Assert.Equal(HttpStatusCode.OK, ok.StatusCode());
		Assert.True(ok.Success());
		Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode());
		Assert.False(refused.Success());
	}

}
