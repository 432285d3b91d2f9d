/*
 * Checks the game's components against the scenes they live in. Each test begins from the engine
 * that GameTest's constructor resets, with the console captured in log. A test either starts the
 * game with StartGame and steers it with Do commands and Engine steps, or registers a one-off
 * scene and loads it by name. It then reads transforms, materials and component fields directly.
 * Recorder.calls is static, so a test that uses it clears it before reading.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J12 log, J13 components placed in the example's scenes, J14 touch components.</summary>
public class ComponentTests : GameTest
{
	[Fact]
	public void MainMenuSwingsTheBalanceCyclesTheTitleColourPrewarmsCloudsAndPlacesTheMuteButton()
	{
		StartGame();
		Transform swing = GameObject.Find("SwingingBalance").transform;
		Material title = GameObject.Find("Title").GetComponent<Renderer>().material;
		// A shorter change time lets the 180 sampled frames see the title pass through more than
		// one colour.
		GameObject.Find("Title").GetComponent<setTextColor>().changeTime = 0.5f;
		List<float> angles = new List<float>();
		HashSet<Color> colors = new HashSet<Color>();
		for(int i = 0; i < 180; i++)
		{
			Engine.Step();
			// The z angle is read as stored, so a swing from -20 to 20 keeps its negative side,
			// and min and max match to one decimal place.
			angles.Add(swing.rotation.eulerAngles.z);
			colors.Add(title.color);
		}
		Assert.Equal(-20, angles.Min(), 1);
		Assert.Equal(20, angles.Max(), 1);
		// The match for Color.yellow (1, 0.92, 0.016) allows rounding on green and blue; the next
		// line matches Color.red.
		Assert.Contains(colors, c => System.Math.Abs(c.g - 0.92f) < 0.01f && c.b < 0.02f);
		Assert.Contains(colors, c => c.r == 1 && c.g < 0.01f && c.b < 0.01f);
		// The clouds' emitter is expected to have been simulated ahead by 10 seconds.
		Assert.Equal(10, GameObject.Find("Clouds").GetComponent<ParticleEmitter>().simulatedTime);
		Vector3 mute = GameObject.Find("MusicMute").transform.position;
		// Comparing x and y as arrays leaves z out of the check.
		Assert.Equal(new[] { 12f, -8f }, new[] { mute.x, mute.y });
	}

	[Fact]
	public void GameLevelHangsSubBalancesAppliesTheEpisodeMaterialAndFollowsTheFinger()
	{
		StartGame();
		Do("tap Play");
		// The finished-level mark is raised after reaching GameSelect and before an episode is
		// opened, so "tap 4" finds level 4 unlocked.
		DataManager.Instance.pd.myPlayerData.episode[0].lastFinishedLevelId = 3;
		Do("tap 0", "tap 4");
		Assert.Equal("episode0", GameObject.Find("Background").GetComponent<Renderer>().material.name);
		AttachToNode sub = GameObject.Find("Balance1(Clone)").GetComponent<AttachToNode>();
		Transform hook = GameObject.Find("Balance0(Clone)").transform.Find("RightNode").Find("DownHook");
		// The sub-balance hangs from the hook under Balance0's right node.
		Assert.Same(hook, sub.nodeHook);
		// It sits 2 units below the hook, and its line's second point ends at the hook's height.
		Assert.Equal(hook.position.y - 2, sub.transform.position.y);
		Assert.Equal(hook.position.y, sub.myLineRenderer.GetPosition(1).y);
		sub.Dettach();
		// After Dettach the sub-balance is no longer attached and its rigidbody is kinematic.
		Assert.False(sub.attached);
		Assert.True(sub.rigidbody.isKinematic);
		Do("tap 704,512");
		Vector3 marker = GameObject.Find("FingerMarker").transform.position;
		// The tap maps to world space by (704-480)/32 = 7 and (512-320)/32 = 6. The same mapping
		// takes MusicMute's screen (864,64) to world (12,-8).
		Assert.Equal(new[] { 7f, 6f }, new[] { marker.x, marker.y });
	}

	[Fact]
	public void ADebugFilledButtonPanelLaysOutNumberedButtonsInAGrid()
	{
		Engine.RegisterScene("Panel", () =>
		{
			GameObject prefab = new GameObject("Button");
			GameObject label = new GameObject("Label");
			label.AddComponent<TextMesh>();
			label.transform.parent = prefab.transform;
			// The button is marked as a prefab so the panel can copy it. Each copy has a Label
			// child with a TextMesh.
			Engine.MarkPrefab(prefab);
			ButtonPanelManager panel = new GameObject("Panel").AddComponent<ButtonPanelManager>();
			panel.panelSize = new Vector2(5, 4);
			panel.buttonSize = new Vector2(1, 1);
			panel.buttonPrefab = prefab.transform;
			panel.debugAutoFillWith = 10;
		});
		Application.LoadLevel("Panel");
		// A tenth of a second lets the panel start up and fill itself with debugAutoFillWith
		// buttons.
		Engine.Run(0.1f);
		Transform[] buttons = GameObject.Find("Panel").transform.Cast<Transform>().ToArray();
		// The panel's children are named 0 to 9, in order.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => i.ToString()), buttons.Select(b => b.name));
		Assert.Equal("5", buttons[5].Find("Label").GetComponent<TextMesh>().text);
		// Positions are checked to three decimal places.
		Assert.Equal(-1.1f, buttons[5].position.x, 3);
		Assert.Equal(-0.5f, buttons[5].position.y, 3);
	}

	[Fact]
	public void LogAlwaysWritesErrorsAndOtherLevelsOnlyWhereAllowed()
	{
		// LogUnitTest writes to the console, which GameTest has redirected into log.
		LogUnitTest.Run();
		string[] lines = log.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(14, lines.Length);
		Assert.DoesNotContain(lines, l => l.Contains("shall NOT"));
		// The level is the third '#'-separated field of each line.
		Assert.Equal(new[] { "ERROR", "ERROR", "WARNG", "INFOR", "DEBUG", "ERROR" }, lines.Take(6).Select(l => l.Split('#')[2]));
		// The last of the 14 lines is an error, which the log writes whatever the level setting.
		Assert.EndsWith("#ERROR#Log#Error message are always displayed !", lines[13].TrimEnd());
	}

	[Fact]
	public void TapAndLongPressComponentsStoreTheFingerRaiseTheirEventAndSendTheirMessage()
	{
		StartGame();
		GameObject play = GameObject.Find("Play");
		TBTap tap = play.AddComponent<TBTap>();
		TBTap tapped = null;
		tap.OnTap += source => tapped = source;
		// RaiseTap returns true, passes its own component to OnTap, and stores the finger index
		// and position.
		Assert.True(tap.RaiseTap(2, new Vector2(10, 20)));
		Assert.Same(tap, tapped);
		Assert.Equal(2, tap.FingerIndex);
		Assert.Equal(20, tap.FingerPos.y);
		// The tap also reaches the Play button's own handler, which opens GameSelect within a
		// second.
		Engine.Run(1);
		Assert.Equal("GameSelect", Application.loadedLevelName);

		Recorder.calls.Clear();
		TBLongPress press = new GameObject("Pressed").AddComponent<TBLongPress>();
		press.gameObject.AddComponent<Recorder>();
		TBLongPress pressed = null;
		press.OnLongPress += source => pressed = source;
		Assert.True(press.RaiseLongPress(1, new Vector2(5, 6)));
		Assert.Same(press, pressed);
		Assert.Equal(1, press.FingerIndex);
		// No engine step runs after the Recorder is added, so the list holds only the OnLongPress
		// message sent to the pressed object.
		Assert.Equal(new[] { "Pressed long press" }, Recorder.calls);
	}
}
