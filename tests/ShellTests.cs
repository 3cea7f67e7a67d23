/*
 * Drives the game shell through taps, key presses and level results on the engine host: home and
 * the level list, starting, winning, losing and replaying a level, pause with its persisted sound
 * and control settings, back navigation, button animation and the camera projection. Player finds
 * the level's player object by its Player tag.
 */
using ServiceManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShellTests
{
	static LevelPlayer Player() { return GameObject.FindGameObjectWithTag("Player").GetComponent<LevelPlayer>(); }

	[Fact]
	public void G1_HomeAtStartAndBackKeyQuits()
	{
		Game.Start();
		EngineHost.RunSeconds(1);
		// The home panel is the first child of the home holder once the scene has run a second.
		Assert.Equal("HomePanel", ControlCenter.Instance.HomeHolder.GetChild(0).name);
		Assert.NotNull(MainScene.FindButton("Play"));
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFrames(2);
		// Escape on the home screen asks the engine to quit.
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void G2_LevelOneOpenOthersLockedAndBackReturnsHome()
	{
		Game.Start();
		Game.Tap("Play");
		// Twenty level buttons sit two levels under the level holder.
		Assert.Equal(20, ControlCenter.Instance.LevelHolder.GetChild(0).GetChild(0).childCount);
		Assert.Equal("1", Game.Label("Level1"));
		Assert.True(MainScene.FindButton("Level1").interactable);
		Assert.False(MainScene.FindButton("Level2").interactable);
		Game.Tap("Level2");
		// Tapping a locked level starts nothing, so no Pause button appears.
		Assert.Null(MainScene.FindButton("Pause"));
		Game.Tap("Back");
		Assert.NotNull(MainScene.FindButton("Play"));
	}

	[Fact]
	public void G3_LevelStartsCountsPlayAndRunsItsCounter()
	{
		Game.Start();
		Game.Play(1);
		Assert.False(ControlCenter.Instance.MainCanvas.gameObject.activeSelf);
		Assert.False(ControlCenter.Instance.CFJoystick.activeSelf);
		Assert.NotNull(MainScene.FindButton("Back"));
		Assert.NotNull(MainScene.FindButton("Pause"));
		Assert.Equal("touch", Player().ControlMode);
		Assert.Equal(1, (int)BaseUserData.PlayTimeCount.Value);
		int before = int.Parse(Game.Text("PlayTime"));
		EngineHost.RunSeconds(3);
		// Over three run seconds the counter grows by 2 to 4, about one per second.
		Assert.InRange(int.Parse(Game.Text("PlayTime")) - before, 2, 4);
	}

	[Fact]
	public void G4_WinKeepsTheLowerBestTimeAndNextUnlocksTheNextLevel()
	{
		Game.Start();
		Game.Play(1);
		Game.EndLevel("Finished");
		string first = Game.Text("Time");
		Assert.Equal(first, Game.Text("BestTime"));
		Game.Tap("Restart");
		EngineHost.RunSeconds(3);
		Game.EndLevel("Finished");
		Assert.True(int.Parse(Game.Text("Time")) > int.Parse(first));
		// The restart ran 3 s longer, so its time is higher and the first, lower time stays best.
		Assert.Equal(first, Game.Text("BestTime"));
		Game.Tap("Next");
		Assert.Equal(2, ControlCenter.Instance.CurrentLevel);
		Assert.True(GameUtil.IsLevelUnlocked("Level2"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
	}

	[Fact]
	public void G4_NextOnTheLastLevelShowsTheMessageAndReturnsToLevels()
	{
		Game.Start();
		// Unlocking level 20 directly skips playing the nineteen levels before it.
		GameUtil.UnlockLevel("Level20");
		Game.Play(20);
		Game.EndLevel("Finished");
		Game.Tap("Next");
		EngineHost.RunSeconds(1);
		Assert.Equal("You have finished every level", Game.Text("Message"));
		Assert.NotNull(MainScene.FindButton("Level1"));
	}

	[Fact]
	public void G5_LoseThenClosePlaysTheLevelAgain()
	{
		Game.Start();
		Game.Play(1);
		Game.EndLevel("Failed");
		Assert.Equal("You lost", Game.Text("Message"));
		Game.Tap("Close");
		Assert.Null(Game.Text("Message"));
		// One start comes from the level list and one from Close.
		Assert.Equal(2, Game.Count("Start Playground"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
		// The replay came under 5 s after the first start, so it is the same play.
		Assert.Equal(1, (int)BaseUserData.PlayTimeCount.Value);
	}

	[Fact]
	public void G6_PauseStopsTheClockAndItsSettingsToggleAndPersist()
	{
		Game.Start();
		Game.Play(1);
		Game.Tap("Pause");
		// Pausing drops timeScale to zero, which keeps the counter below frozen for 3 s.
		Assert.True(Time.timeScale < 0.001f);
		Assert.False(OverlayManager.Instance.PauseButton.enabled);
		string time = Game.Text("PlayTime");
		EngineHost.RunSeconds(3);
		Assert.Equal(time, Game.Text("PlayTime"));

		Game.Tap("Settings");
		Assert.Equal("Sound : On", Game.Label("Sound"));
		Game.Tap("Sound");
		Assert.Equal("Sound : Off", Game.Label("Sound"));
		Assert.Equal(0f, AudioListener.volume);
		Game.Tap("Control");
		// The label text is matched exactly, spacing included.
		Assert.Equal("Control :  Joystick", Game.Label("Control"));
		Assert.True(ControlCenter.Instance.CFJoystick.activeSelf);
		Assert.Equal("joystick", Player().ControlMode);
		Game.Tap("SettingsBack");
		Game.Tap("Resume");
		Assert.Equal(1f, Time.timeScale);
		EngineHost.RunSeconds(2);
		Assert.NotEqual(time, Game.Text("PlayTime"));

		Game.Tap("Pause");
		Game.Tap("Quit");
		// Quit from pause restores normal time before the level list opens.
		Assert.Equal(1f, Time.timeScale);
		Game.Tap("Level1");
		// The control and sound choices made during the last pause survive a new level start.
		Assert.Equal("joystick", Player().ControlMode);
		Assert.True(ControlCenter.Instance.CFJoystick.activeSelf);
		Assert.False((bool)Settings.Local.IsSoundOn.Value);
	}

	[Fact]
	public void G7_BackButtonAndBackKeyReturnToThePreviousState()
	{
		Game.Start();
		Game.Play(1);
		Game.Tap("Back");
		Assert.NotNull(MainScene.FindButton("Level1"));
		Assert.True(ControlCenter.Instance.MainCanvas.gameObject.activeSelf);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunSeconds(2);
		Assert.NotNull(MainScene.FindButton("Play"));
		// Escape from the level list goes home rather than quitting.
		Assert.False(EngineHost.QuitRequested);
	}

	[Fact]
	public void G8_ButtonsAnimateInUnscaledTime()
	{
		Game.Start();
		Button play = MainScene.FindButton("Play");
		Animator animator = play.GetComponent<Animator>();
		Assert.Same(OverlayManager.Instance.ButtonAnimatorController, animator.runtimeAnimatorController);
		// Unscaled time keeps button animations running while timeScale is zero during pause.
		Assert.Equal(AnimatorUpdateMode.UnscaledTime, animator.updateMode);
		Assert.Equal(Button.Transition.Animation, play.transition);
	}

	[Fact]
	public void G9_CameraGetsTheFixedOrthographicProjection()
	{
		Game.Start();
		EngineHost.RunFrames(1);
		Matrix4x4 m = Camera.main.projectionMatrix;
		// Orthographic terms: m00 is 1/(size × aspect) = 1/(7.34 × 1.33333) ≈ 0.1022, m11 is
		// 1/size ≈ 0.1362, and m22 and m23 come from near 0.3 and far 1000, e.g. m22 = −2/999.7 ≈
		// −0.0020.
		Assert.Equal(1 / (7.34 * 1.33333), m.m00, 4);
		Assert.Equal(1 / 7.34, m.m11, 4);
		Assert.Equal(-2 / (1000 - 0.3), m.m22, 4);
		Assert.Equal(-(1000 + 0.3) / (1000 - 0.3), m.m23, 4);
	}
}
