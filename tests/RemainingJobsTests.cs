/*
 * Drives scenes through Play's command runner and then reads the live GameObjects, components and
 * printed output to check the Fuckball ball, ArcaneText layout, cancel-to-reload, reflection calls
 * and component toggling. Each test begins with Play.Start, which makes a fresh data folder, so an
 * unlock from one test does not carry into the next. The tests depend on running one after
 * another, because Play swaps the process-wide Console.Out and the scene state is shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RemainingJobsTests
{
	/// <summary>
	/// Clicks UnlockFuckball and then reloads the scene so the unlock takes effect, runs the
	/// caller's commands, and finds the ball by its instantiated "(Clone)" name; the result is null
	/// when nothing spawned.
	/// </summary>
	static GameObject StartUnlocked(params string[] commands)
	{
		Play.Start("Fuckball", "click UnlockFuckball", "load Fuckball");
		Play.Run(commands);
		return GameObject.Find("Fuckball(Clone)");
	}

	[Fact]
	public void FuckballSpawnsGrowsAndRescalesWhatItHits()
	{
		// One Z press plus 1.5 s gives the ball time to finish growing to half scale and hide the
		// icon. By then the crate below the spawn point has already been rescaled.
		var ball = StartUnlocked("key Z", "wait 1.5");
		Assert.True(ball.transform.localScale == Vector3.one * 0.5f);
		Assert.Equal(0f, GameObject.Find("FuckballIcon").GetComponent<Image>().canvasRenderer.GetAlpha());
		Assert.True(GameObject.Find("Crate").transform.localScale != Vector3.one);
		// The player jumps onto the crate, under the spawn point: the ball rescales it and lifts it 3 units, and it lands again.
		Play.Run("axis Horizontal -1", "wait 0.4", "key Space", "wait 0.3", "axis Horizontal 0", "key Z");
		var player = GameObject.Find("Player").transform;
		float top = 0f;
		// Samples the player's height once per frame for 90 frames and keeps the peak, because the
		// 3-unit lift is brief and a single later reading would miss it.
		for (int i = 0; i < 90; i++)
		{
			Play.Run("frames 1");
			top = Mathf.Max(top, player.position.y);
		}
		Assert.InRange(top, 5f, 5.4f);
		Assert.True(player.localScale != Vector3.one);
		// Once the player has landed, its collider bottom must match the crate's top to two
		// decimal places, so the rescaled player rests on the crate rather than sinking into it.
		Assert.Equal(GameObject.Find("Crate").GetComponent<Collider>().bounds.max.y, player.GetComponent<Collider>().bounds.min.y, 2);
	}

	[Fact]
	public void ArcaneTextLaysOutOneGlyphPerCharacterWithAlignmentWrapAndBreaks()
	{
		Play.Start("ArcaneText", "wait 2");
		var fields = Object.FindObjectsOfType<ArcaneTextField>();
		var word = fields.Single(f => f.text == "shitty");
		// The children are read in hierarchy order and their names are joined, so each glyph
		// object must be named after its own character and kept in text order.
		Assert.Equal("shitty", string.Concat(word.transform.Cast<Transform>().Select(t => t.name)));
		// Centred both ways: the glyphs sit symmetric about the origin, half the line height down.
		Assert.Equal(0f, word.textObjects.Sum(o => o.gameObject.transform.localPosition.x), 3);
		Assert.All(word.textObjects, o => Assert.Equal(-0.15f, o.gameObject.transform.localPosition.y, 3));

		var sign = fields.Single(f => f.name == "Sign");
		// Spaces produce no glyph, so the child count equals the number of non-space characters.
		Assert.Equal(sign.text.Replace(" ", "").Length, sign.transform.childCount);
		Assert.True(sign.textLines.Count > 2);
		// Right-aligned: every wrapped line ends at the same x.
		Assert.All(sign.textLines, l => Assert.Equal(0.09f, l.arcaneTextWords.Last().arcaneTextObjects.Last().gameObject.transform.localPosition.x, 3));

		var title = fields.Single(f => f.name == "Title");
		// Title wraps into lines of 6 and 4 glyphs. The x positions on the second line add up to
		// zero, which means that line is centred on its own.
		Assert.Equal(new[] { 6, 4 }, title.textLines.Select(l => l.arcaneTextWords.Sum(w => w.arcaneTextObjects.Count)));
		Assert.Equal(0f, title.textLines[1].arcaneTextWords[0].arcaneTextObjects.Sum(o => o.gameObject.transform.localPosition.x), 3);
	}

	[Fact]
	public void ReleasingCancelReloadsTheScene()
	{
		Play.Start("ArcaneText", "wait 0.5");
		var sign = GameObject.Find("Sign");
		// Holding Escape prints no level load while the key is down. The reload is printed within
		// two frames after release.
		Assert.DoesNotContain("level", Play.Run("hold Escape 0.5"));
		Assert.Contains("level ArcaneText", Play.Run("frames 2"));
		// Unity's overloaded == treats a destroyed object as null. The old Sign reference
		// therefore compares null after the reload, while a new Sign is found in the reloaded
		// scene.
		Assert.True(sign == null);
		Assert.NotNull(GameObject.Find("Sign"));
	}

	[Fact]
	public void DoReflectionCallsAStaticStringMethodByName()
	{
		// The component is created outside any scene and is called directly. Console.Out is
		// redirected by hand and restored in finally, so later output does not land in this
		// writer.
		var helper = new GameObject("Reflection").AddComponent<ReflectionHelper>();
		var log = new StringWriter();
		var old = Console.Out;
		Console.SetOut(log);
		try
		{
			helper.DoReflection("ReflectionHelper", "Test", "called by name");
		}
		finally
		{
			Console.SetOut(old);
		}
		Assert.Equal("called by name", log.ToString().Trim());
	}

	[Fact]
	public void LockedFuckballNeverSpawns()
	{
		// Without the unlock click, even a direct TrySpawnFuckball call spawns nothing, and the
		// icon stays fully transparent.
		Play.Start("Fuckball", "key Z", "wait 1");
		Object.FindObjectOfType<FuckballController>().TrySpawnFuckball();
		Play.Run("wait 1");
		Assert.Null(GameObject.Find("Fuckball(Clone)"));
		Assert.True(GameObject.Find("FuckballIcon").GetComponent<Image>().color == Color.clear);
	}

	[Fact]
	public void OneBallIsReusedAndGrowsBackAtTheSpawnPoint()
	{
		// A second Z press after the ball is fully grown reuses the same single clone. It moves
		// back to y 5 and shrinks below 0.5, then regrows to 0.5 within a second.
		var ball = StartUnlocked("key Z", "wait 1.5", "key Z");
		Assert.Same(ball, GameObject.Find("Fuckball(Clone)"));
		Assert.Single(Object.FindObjectsOfType<FuckBall>());
		Assert.Equal(5f, ball.transform.position.y, 1);
		Assert.True(ball.transform.localScale.x < 0.5f);
		Play.Run("wait 1");
		Assert.True(ball.transform.localScale == Vector3.one * 0.5f);
		// A summon during the growth still grows the ball to its full size.
		Play.Run("key Z", "wait 0.2", "key Z", "wait 1");
		Assert.True(ball.transform.localScale == Vector3.one * 0.5f);
	}

	[Fact]
	public void SetActiveAllEnablesAndDisablesTheListedComponentsOnly()
	{
		Play.Start("Fuckball");
		var controller = Object.FindObjectOfType<FuckballController>();
		// SetAllActive is given only the controller. After one frame the component is disabled
		// while its GameObject stays active.
		var set = new GameObject("Setter").AddComponent<SetAllActive>();
		set.Components = new MonoBehaviour[] { controller };
		set.SetActiveAll(false);
		Play.Run("frames 1");
		Assert.True(controller.gameObject.activeSelf && !controller.enabled);
	}

	[Fact]
	public void UnfuckableAndSlowHitsAreLeftAloneAndThePlayerStaysPositive()
	{
		var ball = StartUnlocked("key Z", "wait 1.5");
		var fuck = ball.GetComponent<FuckBall>();
		var floor = GameObject.Find("Floor");
		// A FuckUp call on the floor must leave its scale at one.
		fuck.FuckUp(floor);
		Play.Run("wait 0.5");
		Assert.True(floor.transform.localScale == Vector3.one);

		// A hit slower than minMagnitude leaves the crate as it is.
		var crate = GameObject.Find("Crate").transform;
		var before = crate.localScale;
		// Gravity is turned off and the ball is given a fixed 0.5 downward speed, so it reaches
		// the crate below minMagnitude and the hit is ignored.
		ball.GetComponent<Rigidbody>().useGravity = false;
		ball.GetComponent<Rigidbody>().velocity = Vector3.down * 0.5f;
		ball.transform.position = new Vector3(0f, 1.5f, 0f);
		Play.Run("wait 1");
		Assert.True(crate.localScale == before);

		var player = GameObject.Find("Player").transform;
		// Twenty hits in a row each lift the player exactly 3 units. No axis of its scale may drop
		// below 0.075, however often it is rescaled.
		for (int i = 0; i < 20; i++)
		{
			float y = player.position.y;
			fuck.FuckUp(player.gameObject);
			Assert.Equal(y + 3f, player.position.y, 3);
			Assert.True(player.localScale.x >= 0.075f && player.localScale.y >= 0.075f && player.localScale.z >= 0.075f);
		}
	}
}
