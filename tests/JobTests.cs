/*
 * Checks the game's player-visible jobs end to end. Each test acts through scripted commands, such
 * as messages sent to named objects, touches, trigger enters and exits and network switches, and
 * advances frames with Step. It then asserts on canvases, animator states, audio sources, the
 * saved fields and the log. Global and Game expose the shared run state that the assertions read,
 * and Saved returns the save as seven text fields. Tests that begin with StartRun expect the game
 * canvas on top with ten obstacle prefabs under Obstacles.
 */
using System.IO;
using System.Linq;
using TalroDor.Ads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, through the example's scene and a player's input.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Path of the block that Block finds for the given tag, ready to be named in a trigger or part
	/// command.
	/// </summary>
	static string Lowest(string tag) => PathOf(Block(tag));

	/// <summary>
	/// Gives the names that instances of the given phases' prefabs would carry: Unity names a clone
	/// after its prefab with "(Clone)" appended, so a prefab LEFT_Rosso becomes
	/// "LEFT_Rosso(Clone)".
	/// </summary>
	static string[] Allowed(params string[] phases) => phases.SelectMany(p => C<StrutturaFase>(p).prefab).Select(p => p.name + "(Clone)").ToArray();

	[Fact]
	public void Launch_ShowsTheMainMenuAndTheSave_WritesAFreshSave_AndStartsTheServices()
	{
		// Right after launch the main menu must be the top canvas and the only one shown.
		Assert.Equal("MainMenu_Canvas", Top);
		Assert.True(Find("MainMenu_Canvas").activeSelf);
		Assert.False(Find("Game_Canvas").activeSelf);
		// A fresh save holds seven fields: two flags that start true (the second is the
		// first-start flag), then record, rounds, left jumps and right jumps at 0, and the mute
		// flag false.
		Assert.Equal(new[] { "true", "true", "0", "0", "0", "0", "false" }, Saved);
		// The file on disk must not hold those values as plain text, so neither of the two true
		// flags may appear in it.
		Assert.DoesNotContain("true", File.ReadAllText(Path.Combine(data, "data.txt")));
		Assert.True(Source("SoundtrackMenu").isPlaying);
		Assert.NotNull(C<AdsManager>("_AdsManager"));
		// After launch the scene must hold no object named AdsInit, while the ads manager checked
		// above is present.
		Assert.DoesNotContain(Engine.Scene, g => g.name == "AdsInit");
		Assert.Contains("NetworkConnectivity: initialised", Log);
		Assert.Contains("CloudServices: initialised", Log);

		// A record written to disk before a reload must come back into the menu's record text,
		// while the max distance stays 0.
		Global.updateRecord(7);
		Global.WriteLocalDatabase();
		Load();
		Assert.Equal("7", Text("RecordText"));
		Assert.Equal("0", Text("MaxDistanceText"));

		string save = Path.Combine(data, "data.txt");
		// Keeps only the first three lines of the save, which are the two flags and the record.
		// Loading must still read the record, 7, and write the file back with all seven fields.
		File.WriteAllLines(save, File.ReadAllLines(save)[..3]);
		Load();
		Assert.Equal("7", Text("RecordText"));
		Assert.Equal(7, File.ReadAllLines(save).Length);
	}

	[Fact]
	public void FirstStart_SavesTheTutorialFlag_ShowsItAfterTheDelay_ThenPlayEntersTheGame()
	{
		// Showing the first tutorial clears the first-start flag in the save at once, but the run
		// does not start until the player leaves the tutorial.
		Run("send MainCamera ShowFirstTutorial");
		Assert.True(Global.tutorialFromStart);
		Assert.Equal("false", Saved[1]);
		Assert.False(Global.IsPlaying());
		// The tutorial screen comes only after a delay: it has not appeared after 45 frames but
		// has after 55.
		Step(45);
		Assert.NotEqual("TutorialScreenAppears", State("Canvases"));
		Step(10);
		Assert.Equal("TutorialScreenAppears", State("Canvases"));

		// Requesting the main menu canvas from the tutorial is what starts play, and the game
		// canvas, not the main menu, ends on top.
		Run("send UiManager ChangeSceneCalled MainMenu_Canvas");
		Assert.True(Global.IsPlaying());
		Assert.Equal("Game_Canvas", Top);
	}

	[Fact]
	public void StartARun_ShowsTheGame_SwapsTheMusic_AndSpawnsFromTheNextFrame()
	{
		Run("send MainCamera ShowFirstTutorial");
		Run("send UiManager ChangeSceneCalled MainMenu_Canvas");
		Assert.Equal("Game_Canvas", Top);
		Assert.True(Global.IsPlaying());
		// Both balls play the menu-to-game transition on their base layer.
		Assert.Equal("OcchiMainMenuToGame", State("BallLeft"));
		Assert.Equal("OcchiMainMenuToGame", State("BallRight"));
		Assert.True(Source("SoundtrackGameplay").isPlaying);
		// Nothing spawns on the frame the run starts; one frame later spawning is enabled and ten
		// obstacle prefabs exist.
		Assert.Equal(0, Find("Obstacles").transform.childCount);

		Step(1);
		Assert.True(Game.GetCanSpawn());
		Assert.Equal(10, Find("Obstacles").transform.childCount);
		// After 55 frames the gameplay track has faded in to full volume and the menu track has
		// stopped. The range allows a small overshoot.
		Step(55);
		Assert.InRange(Source("SoundtrackGameplay").volume, 0.99f, 1.03f);
		Assert.False(Source("SoundtrackMenu").isPlaying);
	}

	[Fact]
	public void LevelGeneration_SpawnsThePhasesInOrderAboveTheBalls_ThenRepeatsTheLast()
	{
		StartRun();
		var spawned = Find("Obstacles").transform.Cast<Transform>().ToList();
		Assert.Equal(10, spawned.Count);
		// The first four prefabs come from Fase1 and the other six from Fase2, any of them
		// possibly from the special set. Each one sits above the previous, and the first sits
		// above the balls.
		Assert.All(spawned.Take(4), t => Assert.Contains(t.name, Allowed("Fase1", "FaseSpeciale")));
		Assert.All(spawned.Skip(4), t => Assert.Contains(t.name, Allowed("Fase2", "FaseSpeciale")));
		Assert.True(spawned[0].position.y > Find("BALL").transform.position.y);
		for (int i = 1; i < spawned.Count; i++) Assert.True(spawned[i].position.y > spawned[i - 1].position.y);

		// Triggering destruction on the last child of each of the first five prefabs removes them.
		// With five left, one more Fase2 or special prefab spawns above the old top, giving six.
		foreach (var t in spawned.Take(5)) Run($"trigger DestroyObstacles {PathOf(t.Cast<Transform>().Last().gameObject)}");
		Step(2);
		var now = Find("Obstacles").transform.Cast<Transform>().ToList();
		Assert.Equal(6, now.Count);
		Assert.Contains(now[5].name, Allowed("Fase2", "FaseSpeciale"));
		Assert.True(now[5].position.y > spawned[9].position.y);
	}

	[Fact]
	public void Scrolling_MovesBallsCameraAndLineUp_AndRampsTheSpeedToTheEnd()
	{
		StartRun();
		// Shortening the ramp time to 1 lets the speed reach its end value within the frames this
		// test steps.
		Game.timeToReachEndSpeed = 1;
		float ball = Find("BALL").transform.position.y, camera = Find("PadreCamera").transform.position.y;
		Step(25);
		Assert.InRange(Game.speed, 14.9f, 15.1f);
		// The jump animation speed is the speed divided by the start speed, and it is fed to the
		// balls' Speed animator parameter, so at the end of the ramp it is endSpeed / startSpeed.
		Assert.Equal(Game.speed / Game.startSpeed, Game.jumpAnimationSpeed);
		Assert.Equal(Game.jumpAnimationSpeed, C<Animator>("BallLeft").parameters[Animator.StringToHash("Speed")]);
		float moved = Find("BALL").transform.position.y - ball;
		// Balls, camera rig and vertical line all move up by the same distance, equal to three
		// decimal places.
		Assert.InRange(moved, 5.5f, 7f);
		Assert.Equal(moved, Find("PadreCamera").transform.position.y - camera, 3);
		Assert.Equal(Find("PadreCamera").transform.position.y, Find("VerticalLine").transform.position.y, 3);

		Step(50);
		float end = Game.speed;
		// The ramp stops at endSpeed, allowing up to 0.21 of overshoot from the last step, and
		// five more frames leave the speed unchanged.
		Assert.InRange(end, Game.endSpeed, Game.endSpeed + 0.21f);
		Step(5);
		Assert.Equal(end, Game.speed);
	}

	[Fact]
	public void Jumping_EachHalfJumpsItsBall_ThePauseCornerDoesNothing_AndATapInTheWindowIsQueuedOnce()
	{
		StartRun();
		// A touch in the left half (x 200) jumps only the left ball on animator layer 1 and lights
		// the left notifier yellow; a touch at x 900 jumps the right ball.
		Run("touch 200 900");
		Step(1);
		Assert.Equal("LeftBallJump", State("BallLeft", 1));
		Assert.Equal("IdleJump", State("BallRight", 1));
		Assert.Equal(Color.yellow, C<Image>("LeftTouchNotifier").color);
		Run("touch 900 900");
		Step(1);
		Assert.Equal("RightBallJump", State("BallRight", 1));
		// After 30 frames the left notifier must have lost its yellow highlight.
		Step(30);
		Assert.NotEqual(Color.yellow, C<Image>("LeftTouchNotifier").color);
		// A touch in the top-right corner at (1000, 1800) jumps neither ball.
		Run("touch 1000 1800");
		Step(1);
		Assert.Equal("IdleJump", State("BallLeft", 1));
		Assert.Equal("IdleJump", State("BallRight", 1));
		// A touch held stationary in the left half does not jump the ball again.
		Input.touches = new[] { new Touch { position = new Vector2(200, 900), phase = TouchPhase.Stationary } };
		Step(1);
		Assert.Equal("IdleJump", State("BallLeft", 1));

		// Two taps in a row, with the queue window closed, queue nothing.
		Run("touch 200 900");
		Step(1);
		Run("touch 200 900");
		Step(1);
		Assert.False(Game.leftAnimationQueue);
		// The animationQueue message opens the window. One tap then queues a jump and blocks
		// further queueing, and 25 frames later the queued jump is playing from early in its clip
		// with the queue cleared.
		Run("send BallLeft animationQueue");
		Run("touch 200 900");
		Step(1);
		Assert.True(Game.leftAnimationQueue);
		Assert.False(Game.canAddLeftToQueue);
		Step(25);
		Assert.Equal("LeftBallJump", State("BallLeft", 1));
		Assert.True(C<Animator>("BallLeft").normalizedTime[1] < 0.5f);
		Assert.False(Game.leftAnimationQueue);
	}

	[Fact]
	public void Scoring_LeavingABlockOfItsColourScoresAndChecksIt_ANewRecordShowsOnce()
	{
		StartRun();
		// Entering a red block with the left ball plays the eat animations on both ball and block;
		// the point is scored only when the ball leaves the block.
		var block = PathOf(Block("OstacoloRosso", true));
		Run($"trigger BallLeft {block}");
		Assert.Equal("Eat", State("BallLeft"));
		Assert.Equal("BlockEat", State(block));
		// Leaving scores 1 and marks the block as not missed. Beating the record of 0 shows the
		// crown and the new-record particles.
		Run($"part BallLeft {block}");
		Assert.Equal("1", Text("ScoreText"));
		Assert.False(C<MissedBlock>(block).IsMissed());
		Assert.True(Find("CoroncinaScore").activeSelf);
		Assert.True(C<ParticleSystem>("NewRecordGameParticle").isPlaying);
		// A second exit scores again, but the in-game new-record sound must have played only once.
		Run($"part BallLeft {block}");
		Assert.Equal("2", Text("ScoreText"));
		Assert.Equal(1, Count(Source("EffectsGeneric"), "newRecordInGame"));
	}

	[Fact]
	public void DeathByAWrongBlock_SlowsTheWorld_BothDieWhenLevel_AndTheDeathEventShowsTheScreen()
	{
		StartRun();
		// Running 60 frames first lets the speed grow, so the slowdown on death can be seen.
		Step(60);
		GameObject blue = Find(Lowest("OstacoloBlu")), red = Find(Lowest("OstacoloRosso"));
		// The left ball hitting a blue block kills the run, setting the death flag, the
		// wrong-block animation, the camera's death state and a disabled pause button. One frame
		// later the speed is slowSpeedWhenYouDead.
		Run($"trigger BallLeft {PathOf(blue)}");
		Assert.True(Global.isDeath);
		Assert.Equal("CollisionWrongBlock", State("BallLeft"));
		Assert.Equal("Death", State("MainCamera"));
		Assert.False(C<Button>("PauseButton").interactable);
		Step(1);
		Assert.Equal(Game.slowSpeedWhenYouDead, Game.speed);

		// The right ball also dies on a wrong block, but only when that block sits at the killing
		// block's height: 1 unit above it does not kill, level with it does.
		red.transform.position = new Vector3(red.transform.position.x, blue.transform.position.y + 1, 0);
		Run($"trigger BallRight {PathOf(red)}");
		Assert.NotEqual("CollisionWrongBlock", State("BallRight"));
		red.transform.position = new Vector3(red.transform.position.x, blue.transform.position.y, 0);
		Run($"trigger BallRight {PathOf(red)}");
		Assert.Equal("CollisionWrongBlock", State("BallRight"));

		// The death event shows the no-record screen with revive. Score and record stay 0 because
		// no block was left, and the max distance is the camera's height truncated to an int.
		Run("send BallLeft CallDeathMethod");
		Assert.Equal("DeathNoRecordAndReviveAppears", State("Canvases"));
		Assert.Equal("0", Text("ScoreDeathText"));
		Assert.Equal("0", Text("RecordDeathText"));
		Assert.Equal(((int)Find("MainCamera").transform.position.y).ToString(), Text("MaxDistanceText"));
		Assert.NotEqual("0", Text("MaxDistanceText"));
		Assert.True(Source("SoundtrackMenu").isPlaying);
		// The round counter in the save has gone up to 1.
		Assert.Equal("1", Saved[3]);
	}

	[Fact]
	public void DeathByAMissedBlock_StopsTheWorld_PlaysTheMissedAnimations_AndReportsOnce()
	{
		StartRun();
		// Takes the lowest missable block and works out its lane from x: below 0 means the left
		// ball.
		var block = Engine.Scene.Where(g => g.GetComponent<MissedBlock>() != null).OrderBy(g => g.transform.position.y).First();
		bool left = block.transform.position.x < 0;
		Run($"trigger CheckIfMissed {PathOf(block)}");
		Assert.Equal("MissedBlock", Global.typeOfDeath);
		Assert.Equal("MissedBlock", State(left ? "BallLeft" : "BallRight"));
		Assert.Equal(left ? "BlockMissedLeft" : "BlockMissedRight", State(PathOf(block)));
		Assert.Equal("DeathBloccoMancato", State("MainCamera"));
		// A missed block stops the world fully. A second trigger finds no contact, so the missed
		// sound plays only once.
		Step(1);
		Assert.Equal(0, Game.speed);
		Assert.StartsWith("no contact", Run($"trigger CheckIfMissed {PathOf(block)}"));
		Assert.Equal(1, Count(Source("EffectsGeneric"), "missedBlock"));
	}

	[Fact]
	public void Revive_HidesTheScreen_MarksTheDeathPoint_BoostsBack_ThenFallsToTheDeathSpeed()
	{
		StartRun();
		Step(50);
		// WrongBlock gives a ball path and the path of a block that kills that ball. The block is
		// marked as on screen first so that the revive clears it.
		var (ball, block) = WrongBlock();
		var prefab = Find(block).transform.parent;
		Run($"trigger SetIsInScreen {block}");
		Run($"trigger {ball} {block}");
		Step(10);
		// The speed ten frames after death is the value the revive must fall back to.
		float deathSpeed = Game.speedWhenYouAreDead;
		Run("send BallLeft CallDeathMethod");
		Assert.Equal("DeathNoRecordAndReviveAppears", State("Canvases"));

		// Positions taken before the revive, to check that the boost moves the killing prefab and
		// the spawn point by the same offset.
		float prefabY = prefab.position.y, spawnY = Find("Spawn").transform.position.y;
		// Clearing the on-screen obstacles uses up the revive, hides the killing block and parents
		// the death marker to its prefab. SetIsReviving 0 then shows the marker.
		Run("send UiManager CallDestroyObstaclesIsScreenMethod");
		Assert.True(Global.reviveUsed);
		Assert.False(Find(block).activeSelf);
		Assert.Same(prefab, Find("WhereYouAreDead").transform.parent);
		Run("send UiManager SetIsReviving 0");
		Assert.True(Find("WhereYouAreDead").activeSelf);

		// The boost sets boostSpeed, brings the block back, shifts prefab and spawn point together
		// and spawns a BOTH_Revive prefab.
		Run("send UiManager CallPlayBoostReviveMethod");
		Assert.Equal(Game.boostSpeed, Game.speed);
		Assert.True(Find(block).activeSelf);
		Assert.NotEqual(prefabY, prefab.position.y);
		Assert.Equal(prefab.position.y - prefabY, Find("Spawn").transform.position.y - spawnY, 3);
		Assert.Contains(Engine.Scene, g => g.name == "BOTH_Revive(Clone)");

		// Restoring eases the speed down. After 10 frames it is at least 1 away from both the
		// death speed and the boost speed, and after 60 more it equals the death speed.
		Run("send UiManager CallPlayAndRestoreReviveSpeedMethod");
		Step(10);
		Assert.InRange(Game.speed, deathSpeed + 1, Game.boostSpeed - 1);
		Step(60);
		Assert.Equal(deathSpeed, Game.speed);
		// The ball reaching the marker ends the restore and hides the marker.
		Run($"trigger WhereYouAreDead {ball}");
		Assert.False(Global.restoreSpeedFromBoost);
		Assert.False(Find("WhereYouAreDead").activeSelf);
	}

	[Fact]
	public void BackFromPause_StopsTheRunUntilTheCountdownOfTimeToResumeEnds_ThenPlays()
	{
		StartRun();
		Run("send UiManager ChangeSceneCalled Pause_Canvas");
		// Play false freezes the run, so the ball's height must not change over 10 frames.
		Run("send MainCamera Play false");
		float y = Find("BALL").transform.position.y;
		Step(10);
		Assert.Equal(y, Find("BALL").transform.position.y);
		Run("send MainCamera PauseFromOfflineCanvas");
		Assert.Equal("PauseScreenAppearsAudioActivated", State("Canvases"));

		// Back from pause returns to the game canvas but starts a countdown. It shows 3 after 5
		// frames and play stays stopped; by 150 frames later play has resumed and the timer text
		// is cleared.
		Run("send MainCamera Back");
		Assert.Equal("Game_Canvas", Top);
		Step(5);
		Assert.Equal("3", Text("TimerToResume"));
		Assert.False(Global.IsPlaying());
		Step(150);
		Assert.True(Global.IsPlaying());
		Assert.Equal("", Text("TimerToResume"));
	}

	[Fact]
	public void MenuNavigation_PushesCanvases_GoesBackToTheOneBelow_AndTheMainMenuClearsTheStack()
	{
		// Pushing a canvas hides the one below it. Requesting the canvas just beneath the top pops
		// back to it instead of pushing it again.
		Run("send MainCamera SetTapButton false");
		Run("send MainCamera CambiaCanvas Death_Canvas");
		Assert.Equal("Death_Canvas", Top);
		Assert.False(Find("MainMenu_Canvas").activeSelf);
		Run("send UiManager ChangeSceneCalled Pause_Canvas");
		Assert.Equal("Pause_Canvas", Top);
		Assert.False(Find("Death_Canvas").activeSelf);

		Run("send UiManager ChangeSceneCalled Death_Canvas");
		Assert.Equal("Death_Canvas", Top);
		Assert.True(Find("Death_Canvas").activeSelf);
		Assert.False(Find("Pause_Canvas").activeSelf);
		// The stack then holds two canvases. Requesting the main menu clears it down to one and
		// makes the play button usable again after SetTapButton false.
		Assert.Equal(2, Field<System.Collections.Generic.Stack<GameObject>>(Global, "canvas").Count);

		Run("send UiManager ChangeSceneCalled MainMenu_Canvas");
		Assert.Single(Field<System.Collections.Generic.Stack<GameObject>>(Global, "canvas"));
		Assert.True(Find("MainMenu_Canvas").activeSelf);
		Assert.True(C<Button>("PlayToTapLeft").interactable);
	}

	[Fact]
	public void Sound_FadesBetweenMenuGameplayPauseAndGameOver_AndTheIntroGivesWayToTheLoopAfter23s()
	{
		StartRun();
		Step(60);
		Assert.False(Source("SoundtrackMenu").isPlaying);
		// Fading out for pause pauses the gameplay track rather than stopping it, while the pause
		// track fades in to full volume.
		Run("send MainCamera PlaySoundtrackGameplayFadeOutForPause");
		Run("send MainCamera PlaySoundtrackPauseFadeIn");
		Step(60);
		Assert.True(Source("SoundtrackGameplay").isPaused);
		Assert.InRange(Source("SoundtrackPause").volume, 0.99f, 1.03f);
		Run("send MainCamera PlaySoundtrackPauseFadeOut");
		Run("send UiManager CallPlaySoundtrackGameplayFadeInForPause");
		Step(60);
		Assert.False(Source("SoundtrackPause").isPlaying);
		Assert.True(Source("SoundtrackGameplay").isPlaying);

		var audio = C<AudioController>("MainCamera");
		// With fade-out time 2 and fade-in time 0, a fade-in called 10 frames into the fade-out
		// must win: 120 frames later the track is playing at volume 1.
		audio.fadeOutTime = 2;
		audio.fadeInTime = 0;
		Run("send MainCamera PlaySoundtrackGameplayFadeOutForPause");
		Step(10);
		Run("send UiManager CallPlaySoundtrackGameplayFadeInForPause");
		Step(120);
		Assert.True(Source("SoundtrackGameplay").isPlaying);
		Assert.Equal(1, Source("SoundtrackGameplay").volume);

		// After 1100 more frames the intro track has ended and the loop plays.
		Step(1100);
		Assert.False(Source("SoundtrackGameplay").isPlaying);
		Assert.True(Source("SoundtrackGameplayLoop").isPlaying);
		// Death while muted still switches from the loop to the menu track. Unmuting and fading
		// the menu in brings it to volume 1 without restarting the loop.
		Run("send MainCamera MuteButtonController");
		Run("send MainCamera Death");
		Step(1);
		Assert.False(Source("SoundtrackGameplayLoop").isPlaying);
		Assert.True(Source("SoundtrackMenu").isPlaying);
		Run("send MainCamera MuteButtonController");
		Run("send MainCamera PlaySoundtrackMenuFadeIn");
		Assert.Equal(1, Source("SoundtrackMenu").volume);
		Assert.False(Source("SoundtrackGameplayLoop").isPlaying);
	}

	[Fact]
	public void Mute_TogglesEveryVolumeAndTheIcons()
	{
		string[] sources = { "SoundtrackMenu", "SoundtrackGameplay", "SoundtrackGameplayLoop", "SoundtrackPause", "EffectsBallLeft", "EffectsBallRight", "EffectsGeneric" };
		// Mute sets all seven sources to 0, swaps the main menu icons and picks the disappear
		// animation. A second press restores volume 1 and picks the appear animation.
		Run("send MainCamera MuteButtonController");
		Assert.All(sources, s => Assert.Equal(0, Source(s).volume));
		Assert.True(Find("AudioMutedMainMenu").activeSelf);
		Assert.False(Find("AudioActivatedMainMenu").activeSelf);
		Run("send UiManager CallPlayAnimationMuteButton");
		Assert.Equal("MuteButtonDisappears", State("Canvases", 1));

		Run("send MainCamera MuteButtonController");
		Assert.All(sources, s => Assert.Equal(1, Source(s).volume));
		Assert.False(Find("AudioMutedMainMenu").activeSelf);
		Run("send UiManager CallPlayAnimationMuteButton");
		Assert.Equal("MuteButtonAppears", State("Canvases", 1));

		StartRun();
		Step(5);
		// Muting during a run must hold the gameplay track at 0 even while its fade-in is still
		// running.
		Run("send MainCamera MuteButtonController");
		Step(10);
		Assert.Equal(0, Source("SoundtrackGameplay").volume);
	}

	[Fact]
	public void AudioSetter_MutesOnTheFirstPress_AndRestoresOnTheSecond()
	{
		string[] four = { "EffectsBallLeft", "EffectsBallRight", "EffectsGeneric", "SoundtrackMenu" };
		// AudioSetter toggles only the three effect sources and the menu track.
		Run("send MainCamera AudioSetter");
		Assert.All(four, s => Assert.Equal(0, Source(s).volume));
		Run("send MainCamera AudioSetter");
		Assert.All(four, s => Assert.Equal(1, Source(s).volume));
	}

	[Fact]
	public void AudioChangeTrack_SwapsTracksAfter20sOfUnpausedTime_AndPausesTheCurrentOne()
	{
		Assert.True(Source("Track1").isPlaying);
		// 995 frames of play followed by 20 paused frames must not switch tracks, because paused
		// time does not count. After 20 more unpaused frames, making 1015, Track2 takes over.
		Step(995);
		Run("send AudioChangeTrack Pause");
		Step(20);
		Assert.True(Source("Track1").isPaused);
		Assert.False(Source("Track2").isPlaying);
		Run("send AudioChangeTrack UnPause");
		Step(20);
		Assert.False(Source("Track1").isPlaying);
		Assert.True(Source("Track2").isPlaying);
		Run("send AudioChangeTrack Pause");
		Assert.True(Source("Track2").isPaused);
	}

	[Fact]
	public void SaveData_ReadsBackWhatWasWritten_AndASignedInFirstStartUploads()
	{
		var audio = C<AudioController>("MainCamera");
		// Each call lines up with one saved field: record 5, one round, two left jumps, one right
		// jump, muted, and the first-start flag false.
		Global.updateRecord(5);
		Global.incrementRoundCounter();
		Global.incrementLeftJumpCounter();
		Global.incrementLeftJumpCounter();
		Global.incrementRightJumpCounter();
		audio.setIsMuted(true);
		Global.firstStartOfGame = false;
		Run("send MainCamera WriteLocalDatabase");
		var written = new[] { "true", "false", "5", "1", "2", "1", "true" };
		Assert.Equal(written, Saved);

		// Changing the in-memory values after the write shows that reading the save overwrites
		// them: record 9 goes back to 5, and the flags return to their saved values.
		Global.updateRecord(9);
		Global.firstStartOfGame = true;
		audio.setIsMuted(false);
		Run("send MainCamera ReadLocalDatabase");
		Assert.Equal(5, Global.getRecord());
		Assert.False(Global.firstStartOfGame);
		Assert.True(audio.isMuted());
		Run("send MainCamera WriteLocalDatabase");
		Assert.Equal(written, Saved);

		// Signing in and authenticating uploads the saved values to cloud storage and the record
		// to the score leaderboard, then clears the first saved flag.
		Run("signin");
		Run("send VoxelManager AuthenticateOnGameService");
		Assert.Equal(5, NPBinding.CloudServices.GetLong("Record"));
		Assert.Equal(2, NPBinding.CloudServices.GetLong("LeftJumpCounter"));
		Assert.True(NPBinding.CloudServices.GetBool("IsMuted"));
		Assert.Equal(5, NPBinding.GameServices.Scores["score_leaderboard"]);
		Assert.Equal("false", Saved[0]);
	}

	[Fact]
	public void ARecordMadeWhileSignedOut_ShowsAfterTheNextStart()
	{
		StartRun();
		var red = Lowest("OstacoloRosso");
		// Two exits from the same red block score 2 while signed out; after death and a reload,
		// the menu shows a record of 2.
		Run($"part BallLeft {red}");
		Run($"part BallLeft {red}");
		Run("send BallLeft CallDeathMethod");
		Load();
		Assert.Equal("2", Text("RecordText"));
	}

	[Fact]
	public void ANewRecord_IsStoredAtDeath_AndPlaysTheNewRecordScreen()
	{
		// The record stays 1 while the score reaches 3. It is stored only at death, which then
		// shows the new-record screen.
		Global.updateRecord(1);
		StartRun();
		var red = Lowest("OstacoloRosso");
		for (int i = 0; i < 3; i++) Run($"part BallLeft {red}");
		Assert.Equal(1, Global.getRecord());
		Run("send BallLeft CallDeathMethod");
		Assert.Equal("DeathNewRecordAppears", State("Canvases"));
		Assert.Equal(3, Global.getRecord());
	}

	[Fact]
	public void OfflineMode_PausesARunOnce_ThenHidesTheWholePopupOrOnlyTheIcon()
	{
		StartRun();
		// Losing the network mid-run pauses it and shows the offline popup; after resuming, play
		// continues.
		Run("network off");
		Step(1);
		Assert.Equal("Pause_Canvas", Top);
		Assert.False(Global.IsPlaying());
		Assert.Equal("OfflineModeAppears", State("OfflineCanvas"));
		Run("send UiManager ChangeSceneCalled Game_Canvas");
		Run("send MainCamera Play");
		Step(5);
		Assert.True(Global.IsPlaying());

		// Coming back online hides the whole popup, unless setIconState ran while offline, in
		// which case only the icon hides.
		Run("network on");
		Step(1);
		Assert.Equal("OfflineModeCompleteDisappears", State("OfflineCanvas"));
		Run("network off");
		Run("send OfflineCanvas setIconState");
		Run("network on");
		Step(1);
		Assert.Equal("OfflineModeIconDisappears", State("OfflineCanvas"));
	}

	[Fact]
	public void DebugCode_TheFullSequenceTurnsTheConsoleOn_AWrongPressStartsOver()
	{
		// Five correct presses followed by a wrong one must not turn the console on. For a button
		// from 1 to 4, code[5] % 4 + 1 gives a different button; for example, 4 gives 1.
		var code = C<ActiveDebugMode>("ActiveDebugMode").code;
		foreach (int button in code.Take(5)) Run($"send ActiveDebugMode IncrementStatus {button}");
		Run($"send ActiveDebugMode IncrementStatus {code[5] % 4 + 1}");
		Assert.False(Find("LunarConsole").activeSelf);
		// Entering the whole code from the start shows the console, the god mode button and the
		// touch notifier, and hides the code button.
		foreach (int button in code) Run($"send ActiveDebugMode IncrementStatus {button}");
		Assert.True(Find("LunarConsole").activeSelf);
		Assert.True(Find("GodModeButton").activeSelf);
		Assert.False(Find("CodeButton").activeSelf);
		Assert.True(Find("TouchPressedNotifier").activeSelf);
	}

	[Fact]
	public void GodMode_IgnoresBothDeaths_AndRecoloursItsLabels()
	{
		// Turning god mode on greys its labels. Turning it off sets them back to white, and the
		// pause copy's label to the Color32 value, which is cast to Color so the comparison works.
		Run("send MainCamera ToggleGodMode");
		Run("send ActiveDebugMode CheckGodModeStatus");
		Assert.Equal(Color.grey, C<Text>("GodModeButton/Text").color);
		Assert.Equal(Color.grey, C<Image>("GodModeButton/Image").color);
		Assert.Equal(Color.grey, C<Text>("GodModeButtonPause/Text").color);

		StartRun();
		var (ball, block) = WrongBlock();
		// With god mode on, neither a wrong block nor a missed one kills, and the speed keeps
		// ramping up.
		Run($"trigger {ball} {block}");
		Run($"trigger CheckIfMissed {PathOf(Engine.Scene.First(g => g.GetComponent<MissedBlock>() != null))}");
		Assert.False(Global.isDeath);
		Step(1);
		Assert.True(Game.speed > Game.startSpeed);

		Run("send MainCamera ToggleGodMode");
		Run("send ActiveDebugMode CheckGodModeStatus");
		Assert.Equal(Color.white, C<Text>("GodModeButton/Text").color);
		Assert.Equal((Color)new Color32(255, 166, 39, 255), C<Text>("GodModeButtonPause/Text").color);
	}

	[Fact]
	public void AutoMode_ASensorMeetingTheOtherColourJumpsItsBall()
	{
		StartRun();
		// The left sensor ignores red and jumps its ball for blue; the right sensor jumps its ball
		// for red.
		Run($"trigger AutoModeLeft {Lowest("OstacoloRosso")}");
		Assert.Equal("IdleJump", State("BallLeft", 1));
		Run($"trigger AutoModeLeft {Lowest("OstacoloBlu")}");
		Assert.Equal("LeftBallJump", State("BallLeft", 1));
		Run($"trigger AutoModeRight {Lowest("OstacoloRosso")}");
		Assert.Equal("RightBallJump", State("BallRight", 1));
	}

	[Fact]
	public void OptionsAndCustomGameMenus_EachPressShows_TheNextHides()
	{
		// Each press alternates between show and hide, starting with show.
		Run("send OptionsMenu StateSetter");
		Assert.Equal("ShowOptionsMenu", State("Canvases"));
		Run("send OptionsMenu StateSetter");
		Assert.Equal("HideOptionsMenu", State("Canvases"));
		Run("send MainCamera ShowMenu");
		Assert.Equal("ShowMenu", State("MainMenu_Canvas"));
		Run("send MainCamera ShowMenu");
		Assert.Equal("HideMenu", State("MainMenu_Canvas"));
	}

	[Fact]
	public void BackgroundSwitch_ShowsTheSecond_ThenNone_ThenTheFirst()
	{
		// Three presses cycle from the second background, to none, and back to the first.
		bool[] Shown() => new[] { Find("Background1").activeSelf, Find("Background2").activeSelf };
		Run("send SwitchMode SwitchMode");
		Assert.Equal(new[] { false, true }, Shown());
		Run("send SwitchMode SwitchMode");
		Assert.Equal(new[] { false, false }, Shown());
		Run("send SwitchMode SwitchMode");
		Assert.Equal(new[] { true, false }, Shown());
	}

	[Fact]
	public void Trails_AGhostAFrameTakesTheBallsPlace_WithItsSpriteAtAlpha002()
	{
		StartRun();
		// Each frame, one of the twenty ghosts under the frame object takes its ball's last
		// position, with the ball's sprite and its colour at alpha 0.02.
		foreach (var (ball, frame) in new[] { ("BallLeft", "SciaLeftFrame"), ("BallRight", "SciaRightFrame") })
		{
			var at = Find(ball).transform.position;
			Step(1);
			var ghosts = Find(frame).transform.Cast<Transform>().ToList();
			Assert.Equal(20, ghosts.Count);
			var ghost = Assert.Single(ghosts, g => g.position == at).GetComponent<SpriteRenderer>();
			var original = C<SpriteRenderer>(ball);
			Assert.Same(original.sprite, ghost.sprite);
			Assert.Equal(new Color(original.color.r, original.color.g, original.color.b, 0.02f), ghost.color);
		}
	}

	[Fact]
	public void ObstacleLifecycle_MarkedOnEnteringTheScreen_ItsEndLetsTheNextSpawn_DestroyedPastTheBottom()
	{
		StartRun();
		// A prefab counts as on screen only after a SetIsInScreen trigger on its first child.
		var first = Find("Obstacles/0");
		Assert.False(first.GetComponent<IsInScreen>().GetIsInScreen());
		Run("trigger SetIsInScreen Obstacles/0/0");
		Assert.True(first.GetComponent<IsInScreen>().GetIsInScreen());
		// Spawning is switched off first, so only SetEndOfPrefab can switch it back on; and
		// because nothing new spawns, the count after the destroy drops to nine.
		Game.SetCanSpawn(false);
		var end = PathOf(first.transform.Cast<Transform>().Last().gameObject);
		Run($"trigger SetEndOfPrefab {end}");
		Assert.True(Game.GetCanSpawn());
		// The prefab still compares non-null right after the trigger and compares null one frame
		// later, as Unity's destroyed objects do.
		Run($"trigger DestroyObstacles {end}");
		Assert.False(first == null);
		Step(1);
		Assert.True(first == null);
		Assert.Equal(9, Find("Obstacles").transform.childCount);
	}

	[Fact]
	public void GameServices_AnswerThroughThePlugInsStandIn()
	{
		// Showing a leaderboard before signing in logs a failure; after signing in, each call logs
		// done.
		Run("send UiManager ShowLeaderboard score_leaderboard");
		Assert.Contains("ShowLeaderboardUIWithGlobalID(score_leaderboard): failed, not signed in", Log);
		Run("signin");
		Run("send VoxelManager ShowAchievementsWithNative");
		Assert.Contains("ShowAchievementsUI: done", Log);
		Run("send VoxelManager ShowLeaboardWithNative");
		Assert.Contains("ShowLeaderboardUIWithGlobalID(Global score): done", Log);
		// Progress of 3 out of 10 is reported as 30, a percentage.
		C<VoxelManager>("VoxelManager").ReportProgressWithGlobalID("first_jump", 3, 10);
		Assert.Contains("ReportProgressWithGlobalID(first_jump, 30): done", Log);
		Run("send VoxelManager RateApp");
		Assert.Contains("RateMyApp: review requested", Log);
		Run("send VoxelManager LogOutGameService");
		Assert.False(C<VoxelManager>("VoxelManager").IsAuthenticated());
	}

	[Fact]
	public void SceneChangeAndExit()
	{
		// Changing to a scene that is not in the build only logs an error; Exit sets the engine's
		// quit flag.
		Run("send MainCamera ChangeSceneN1");
		Assert.Contains("Scene 'GiocoPallineColorate' is not part of this build", Log);
		Run("send MainCamera ChangeSceneN2");
		Assert.Contains("Scene 'Gioco' is not part of this build", Log);
		Run("send MainCamera Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ConsoleHelpers_WriteTaggedLines_AndTheRemoteServerSaysItIsOff()
	{
		// Each helper logs its text followed by a command line naming the filter or the watched
		// value.
		ConsoleProDebug.LogToFilter("spawned", "Level");
		ConsoleProDebug.Watch("speed", "10");
		Assert.Contains("spawned\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"Level\"}", Log);
		Assert.Contains("speed : 10\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"speed\"}", Log);
		Assert.Contains("Console Pro Remote Server is disabled", Log);
	}

	[Fact]
	public void Shuffle_ReordersInPlace_KeepingTheItems()
	{
		// Fifty items come back in a different order but with the same elements; the chance that a
		// shuffle leaves them all in place is 1 in 50!.
		var items = Enumerable.Range(0, 50).ToList();
		items.Shuffle();
		Assert.NotEqual(Enumerable.Range(0, 50), items);
		Assert.Equal(Enumerable.Range(0, 50), items.OrderBy(i => i));
	}
}
