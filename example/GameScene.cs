// The game's scene, built in code as the engine would load it from the scene file: every object,
// name, tag and reference that the scripts read, joined, with the values of a fresh install. Clips,
// sprites and textures are blank named placeholders. The tests load it too.
using FlyingWormConsole3;
using TalroDor.Ads;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only Load is public; the helpers below serve Build alone, and every GameObject they make joins
/// Engine.objects in its own constructor, so the scene grows as each line of Build runs.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Build is handed to Engine.Load as a delegate rather than called here.
	/// </summary>
	public static void Load() => Engine.Load(Build);

	/// <summary>
	/// Makes a named, tagged object under parent at local (x, y, 0); with no parent it sits at the
	/// root, where local and world position are the same. Passing active false takes it out of the
	/// hierarchy, so anything later parented under it is inactive in the hierarchy too and
	/// AddComponent does not wake its behaviours; active true leaves SetActive a no-op on a fresh
	/// object.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		// Parenting comes before the position because SetParent keeps the world position; setting
		// localPosition afterwards is what makes (x, y) relative to the parent, e.g.
		// DestroyerRevive at 0, 12 above the camera.
		g.transform.SetParent(parent?.transform);
		g.transform.localPosition = new Vector3(x, y, 0);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Any engine object with a parameterless constructor; it gets only its name, which is what the
	/// host's get command prints for it.
	/// </summary>
	static T Asset<T>(string name) where T : Object, new() => new T { name = name };

	static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

	/// <summary>
	/// The clip defaults to null; among the camera's sources only SoundtrackMenu gets one, and
	/// AudioController's soundtrackMenu is later read back from that source.
	/// </summary>
	static AudioSource Source(string name, GameObject parent, AudioClip clip = null)
	{
		var source = Make(name, parent).AddComponent<AudioSource>();
		source.clip = clip;
		return source;
	}

	/// <summary>
	/// Mind the argument order: y comes before x, so AutoModeLeft's (2, -2) means x -2, y 2. The
	/// plain Collider2D is what the host's trigger and part commands need for a contact.
	/// </summary>
	static GameObject Trigger(string name, GameObject parent, float y, float x = 0)
	{
		var g = Make(name, parent, x, y);
		g.AddComponent<Collider2D>();
		return g;
	}

	/// <summary>
	/// An obstacle prefab: blocks at (x, y) named and tagged by colour; a block scores in its lane
	/// (red on the left, blue on the right) and then carries a MissedBlock.
	/// </summary>
	static GameObject Obstacle(string name, bool missable, params (string colour, float x, float y)[] blocks)
	{
		var root = Make(name);
		root.AddComponent<IsInScreen>();
		float top = 0;
		foreach (var (colour, x, y) in blocks)
		{
			// Name and tag are the same string, OstacoloRosso or OstacoloBlu, the values the balls
			// receive as ostacoloGuadagnaPunto and ostacoloMorte.
			var block = Make("Ostacolo" + colour, root, x, y, "Ostacolo" + colour);
			block.AddComponent<PolygonCollider2D>();
			block.AddComponent<Animator>().State(0, "BlockIdle");
			block.AddComponent<BlockController>();
			// A block is in its lane when red sits at x below 0 or blue at x 0 or more, so x 0
			// counts as the right. Red at -2 gives true == true and blue at 2 gives false ==
			// false, so both get a MissedBlock; BOTH_BluRosso has blue at -2 and red at 2, so
			// neither of its blocks does.
			if (missable && (colour == "Rosso") == (x < 0)) block.AddComponent<MissedBlock>();
			// top starts at 0, so blocks below the root never lower it; EndOfPrefab lands one unit
			// above the highest block: y 1 for one-row prefabs, 3 for the two Speciale prefabs.
			top = Mathf.Max(top, y);
		}
		Trigger("EndOfPrefab", root, top + 1).tag = "EndOfPrefab";
		return Engine.ToAsset(root);
	}

	/// <summary>
	/// count fills both quantitaPrefabSpawnati and maxRipetizioni, and range is mirrored, so
	/// Fase2's 3 gives rangeMin -3 and rangeMax 3; spawn times, spawn distances and maxSameSide are
	/// the same for every phase.
	/// </summary>
	static StrutturaFase Phase(string name, GameObject parent, int count, long range, int[] special, StrutturaFase other, params GameObject[] prefabs)
	{
		var phase = Make(name, parent).AddComponent<StrutturaFase>();
		phase.prefab = prefabs;
		phase.quantitaPrefabSpawnati = count;
		phase.maxRipetizioni = count;
		phase.prefabAltraFase = other;
		phase.percentualeQuantitaPrefabAltraFase = special;
		phase.spawnTime = new float[] { 1, 2 };
		phase.spawnDistance = new float[] { 2, 4 };
		phase.rangeMin = -range;
		phase.rangeMax = range;
		phase.maxSameSide = 2;
		return phase;
	}

	/// <summary>
	/// Layer 0 holds Idle; layer 1 holds IdleJump and the jump named after the ball, the same names
	/// GameController gets as its sourceAnimLeft and sourceAnimRight clips.
	/// </summary>
	static Animator BallAnimator(GameObject ball, string jump)
		=> ball.AddComponent<Animator>().State(0, "Idle").State(1, "IdleJump").State(1, jump, 0.5f);

	/// <summary>
	/// Order matters where objects are made: parents come before children, and AddComponent hands a
	/// behaviour on an active object to Engine.Wake at once, before any field assigned further down
	/// is set.
	/// </summary>
	static void Build()
	{
		Screen.width = 1080;
		Screen.height = 1920;

		// Canvases: layer 0 of their animator holds the screens, layer 1 the mute button.
		var canvases = Make("Canvases");
		var canvasesAnimator = canvases.AddComponent<Animator>().State(0, "Empty")
			.State(0, "DeathNewRecordAppears", 2).State(0, "DeathNoRecordAndReviveAppears", 2)
			.State(0, "DeathNoRecordAndContinueAppears", 2).State(0, "DeathNewRecordAndNewGameAppears", 2)
			.State(1, "MuteButtonIdle").State(1, "MuteButtonAppears").State(1, "MuteButtonDisappears")
			.State(1, "MuteButtonActiveReturnToGame").State(1, "MuteButtonDeactiveReturnToGame");

		var mainMenu = Make("MainMenu_Canvas", canvases);
		var mainMenuAnimator = mainMenu.AddComponent<Animator>().State(0, "MainMenuIdle");
		var recordText = Label("RecordText", mainMenu);
		var maxDistanceText = Label("MaxDistanceText", mainMenu);
		var playLeft = Make("PlayToTapLeft", mainMenu).AddComponent<Button>();
		var playRight = Make("PlayToTapRight", mainMenu).AddComponent<Button>();
		var muteMainMenu = Make("MuteButtonMainMenu", mainMenu);
		var activatedMainMenu = Make("AudioActivatedMainMenu", muteMainMenu);
		var mutedMainMenu = Make("AudioMutedMainMenu", muteMainMenu);
		var codeButton = Make("CodeButton", mainMenu);
		var disableButton = Make("DisableButton", mainMenu);
		var godModeButton = Make("GodModeButton", mainMenu);
		Label("Text", godModeButton);
		Make("Image", godModeButton).AddComponent<Image>();

		// Game, Pause and Death start inactive, so everything made under them is inactive in the
		// hierarchy from the start; global.canvasUI later lists all four screen canvases.
		var game = Make("Game_Canvas", canvases, active: false);
		var scoreText = Label("ScoreText", game);
		var recordInGameText = Label("RecordInGameText", game);
		var crownScore = Make("CoroncinaScore", game);
		Make("CoroncinaRecord", game);
		var pauseButton = Make("PauseButton", game).AddComponent<Button>();
		var timerText = Label("TimerToResume", game);
		var touchNotifier = Make("TouchPressedNotifier", game);
		var leftNotifier = Make("LeftTouchNotifier", touchNotifier);
		leftNotifier.AddComponent<Image>();
		var rightNotifier = Make("RightTouchNotifier", touchNotifier);
		rightNotifier.AddComponent<Image>();
		// Local (340, 760) under an origin-placed Game_Canvas, so also its world position;
		// gameController.ScreenDelimiter receives its transform.
		var screenDelimiter = Make("ScreenDelimiter", game, 340, 760);
		var gameParticle = Make("NewRecordGameParticle", game).AddComponent<ParticleSystem>();

		var pause = Make("Pause_Canvas", canvases, active: false);
		var mutePause = Make("MuteButtonPause", pause);
		var activatedPause = Make("AudioActivatedPause", mutePause);
		var mutedPause = Make("AudioMutedPause", mutePause);
		var godModeButtonPause = Make("GodModeButtonPause", pause);
		Label("Text", godModeButtonPause);

		var death = Make("Death_Canvas", canvases, active: false);
		var recordDeathText = Label("RecordDeathText", death);
		var scoreDeathText = Label("ScoreDeathText", death);
		var score1DeathText = Label("Score1DeathText", death);
		var deathParticle = Make("NewRecordDeathParticle", death).AddComponent<ParticleSystem>();

		var offline = Make("OfflineCanvas", canvases);
		var offlineAnimator = offline.AddComponent<Animator>().State(0, "OfflineModeHidden");
		var lunar = Make("LunarConsole", active: false);

		// Camera, with the controllers and the triggers that move with it.
		var cameraParent = Make("PadreCamera");
		// Tagged MainCamera, so GameObject.FindGameObjectWithTag with that tag returns it while it
		// is active.
		var camera = Make("MainCamera", cameraParent, tag: "MainCamera");
		var cameraAnimator = camera.AddComponent<Animator>().State(0, "CameraIdle");
		// GlobalController, GameController and AudioController share the camera object; the balls,
		// managers and triggers below get references to these same instances.
		var global = camera.AddComponent<GlobalController>();
		var gameController = camera.AddComponent<GameController>();
		var audio = camera.AddComponent<AudioController>();
		var menuSource = Source("SoundtrackMenu", camera, Asset<AudioClip>("soundtrackMenu"));
		var gameplaySource = Source("SoundtrackGameplay", camera);
		var loopSource = Source("SoundtrackGameplayLoop", camera);
		var pauseSource = Source("SoundtrackPause", camera);
		var effectsLeft = Source("EffectsBallLeft", camera);
		var effectsRight = Source("EffectsBallRight", camera);
		var effectsGeneric = Source("EffectsGeneric", camera);
		// These move with the camera, since a child's world position is its parent's plus its own:
		// SetIsInScreen and SetEndOfPrefab sit 10 above it, CheckIfMissed 9 below and
		// DestroyObstacles 12 below, which with the balls at y -6 puts CheckIfMissed 3 under them.
		Trigger("SetIsInScreen", camera, 10).AddComponent<SetIsInScreen>();
		Trigger("SetEndOfPrefab", camera, 10).AddComponent<SetEndOfPrefab>();
		var checkIfMissed = Trigger("CheckIfMissed", camera, -9).AddComponent<CheckIfMissed>();
		Trigger("DestroyObstacles", camera, -12).AddComponent<DestroyObstacles>();
		// 12 above the camera, the same height as the root-level Spawn object made for
		// gameController.
		var destroyerRevive = Make("DestroyerRevive", camera, 0, 12);

		// The balls, their sensors and trails.
		var balls = Make("BALL", null, 0, -6);
		var ballLeft = Make("BallLeft", balls, -2, 0, "BallLeft");
		var ballRight = Make("BallRight", balls, 2, 0, "BallRight");
		var leftAnimator = BallAnimator(ballLeft, "LeftBallJump");
		var rightAnimator = BallAnimator(ballRight, "RightBallJump");
		var leftParticle = Make("ParticleLeft", ballLeft).AddComponent<Animator>().State(0, "ParticleIdle");
		var rightParticle = Make("ParticleRight", ballRight).AddComponent<Animator>().State(0, "ParticleIdle");
		// One pass per ball: the left one is reddish, scores on OstacoloRosso and dies on
		// OstacoloBlu; the right one is the reverse. Both controllers get the same camera,
		// controllers and all four ball and particle animators.
		foreach (var (ball, colour, eats, dies) in new[] { (ballLeft, new Color(1, 0.2f, 0.2f, 1), "OstacoloRosso", "OstacoloBlu"), (ballRight, new Color(0.2f, 0.4f, 1, 1), "OstacoloBlu", "OstacoloRosso") })
		{
			var renderer = ball.AddComponent<SpriteRenderer>();
			renderer.sprite = Asset<Sprite>(ball.name + "Sprite");
			renderer.color = colour;
			ball.AddComponent<Collider2D>();
			var controller = ball.AddComponent<BallController>();
			controller.mainCamera = camera;
			controller.audioControllerScript = audio;
			controller.globalControllerScript = global;
			controller.leftBallAnimator = leftAnimator;
			controller.rightBallAnimator = rightAnimator;
			controller.mainCameraAnimator = cameraAnimator;
			controller.leftBallParticleAnimator = leftParticle;
			controller.rightBallParticleAnimator = rightParticle;
			controller.ostacoloGuadagnaPunto = eats;
			controller.ostacoloMorte = dies;
		}
		// Local (-2, 2) and (2, 2) under BALL, so each sits 2 above its ball, at world y -4.
		Trigger("AutoModeLeft", balls, 2, -2).AddComponent<AutoMode>();
		Trigger("AutoModeRight", balls, 2, 2).AddComponent<AutoMode>();
		Make("SciaLeftFrame", tag: "SciaLeftFrame");
		Make("SciaRightFrame", tag: "SciaRightFrame");
		// Built in the scene and then passed through Engine.ToAsset for gameController's
		// ghostLeftBall and ghostRightBall.
		var ghostLeft = Make("GhostLeftBall");
		ghostLeft.AddComponent<SpriteRenderer>();
		ghostLeft.AddComponent<SciaPallinaSinistra>();
		var ghostRight = Make("GhostRightBall");
		ghostRight.AddComponent<SpriteRenderer>();
		ghostRight.AddComponent<SciaPallinaDestra>();

		// Level: phases of obstacle prefabs, each phase's rules always met by some prefab.
		var leftRed = Obstacle("LEFT_Rosso", true, ("Rosso", -2, 0));
		var leftBlue = Obstacle("LEFT_Blu", true, ("Blu", -2, 0));
		var rightBlue = Obstacle("RIGHT_Blu", true, ("Blu", 2, 0));
		var rightRed = Obstacle("RIGHT_Rosso", true, ("Rosso", 2, 0));
		var phases = Make("Fasi");
		// One prefab per turn, range -10 to 10, an empty percentage list and no other phase. It is
		// not in gameController.fasi; Fase1 and Fase2 reach it only as their prefabAltraFase. Both
		// its prefabs keep each block in its lane, 2 apart in y.
		var special = Phase("FaseSpeciale", phases, 1, 10, new int[0], null,
			Obstacle("BOTH_SpecialeA", true, ("Rosso", -2, 0), ("Blu", 2, 2)),
			Obstacle("BOTH_SpecialeB", true, ("Blu", 2, 0), ("Rosso", -2, 2)));
		var phase1 = Phase("Fase1", phases, 4, 2, new[] { 70, 100 }, special, leftRed, leftBlue, rightBlue, rightRed);
		// Fase2 has six prefabs and six spawns per turn against Fase1's four and four; its
		// two-block prefabs put a block in each lane at y 0.
		var phase2 = Phase("Fase2", phases, 6, 3, new[] { 50, 90, 100 }, special, leftRed, leftBlue, rightBlue, rightRed,
			Obstacle("BOTH_RossoBlu", true, ("Rosso", -2, 0), ("Blu", 2, 0)),
			Obstacle("BOTH_BluRosso", true, ("Blu", -2, 0), ("Rosso", 2, 0)));

		// A root trigger at the origin; its transform is given to gameController.whereYouAreDead.
		var whereYouAreDead = Trigger("WhereYouAreDead", null, 0).AddComponent<SetWhereYouAreDead>();
		whereYouAreDead.mainCamera = camera;
		whereYouAreDead.gameControllerScript = gameController;
		whereYouAreDead.globalControllerScript = global;

		// Managers.
		var uiManager = Make("UiManager").AddComponent<UiManager>();
		uiManager.globalControllerScript = global;
		uiManager.audioControllerScript = audio;
		uiManager.gameControllerScript = gameController;
		uiManager.canvasesAnimator = canvasesAnimator;
		uiManager.ballLeftAnimator = leftAnimator;
		uiManager.ballRightAnimator = rightAnimator;
		uiManager.newRecordDeathScreenParticle = deathParticle;
		uiManager.newRecordGameScreenParticle = gameParticle;

		Make("VoxelManager").AddComponent<VoxelManager>().Global = global;

		var debugMode = Make("ActiveDebugMode").AddComponent<ActiveDebugMode>();
		debugMode.lunar = lunar;
		debugMode.disableButton = disableButton;
		debugMode.codeButton = codeButton;
		debugMode.godModeButton = godModeButton;
		debugMode.godModeButton_PauseCanvas = godModeButtonPause;
		debugMode.TouchPressedNotifier = touchNotifier;

		offline.AddComponent<OfflineCanvasManager>().globalControllerScript = global;
		Make("OptionsMenu").AddComponent<ShowMenuBehaviour>().canvasesAnimator = canvasesAnimator;

		var switchMode = Make("SwitchMode").AddComponent<SwitchMode_TEMP_DEBUG>();
		// Background2 starts inactive, so of the two only Background1 is live at load.
		switchMode.background = new[] { Make("Background1", switchMode.gameObject), Make("Background2", switchMode.gameObject, active: false) };

		var changeTrack = Make("AudioChangeTrack").AddComponent<AudioChangeTrack>();
		// Both track sources start without a clip; track1 and track2 are stored on the behaviour,
		// not on the sources.
		changeTrack.audiosource1 = Source("Track1", changeTrack.gameObject);
		changeTrack.audiosource2 = Source("Track2", changeTrack.gameObject);
		changeTrack.audioclip1 = Asset<AudioClip>("track1");
		changeTrack.audioclip2 = Asset<AudioClip>("track2");

		Make("AdsInit").AddComponent<AdsInit>().SetADIDS(new ADIDS());
		Make("ConsoleProRemoteServer").AddComponent<ConsoleProRemoteServer>();

		checkIfMissed.globalControllerScript = global;
		checkIfMissed.audioControllerScript = audio;
		checkIfMissed.ballLeftAnimator = leftAnimator;
		checkIfMissed.ballRightAnimator = rightAnimator;

		global.firstStartWithOnlineServices = true;
		global.firstStartOfGame = true;
		// canvasIniziale, canvasMorte and pausaCanvas are the same objects listed in canvasUI; the
		// offline canvas stays outside that list.
		global.canvasIniziale = mainMenu;
		global.canvasMorte = death;
		global.offlineCanvas = offline;
		global.pausaCanvas = pause;
		global.canvasUI = new[] { mainMenu, game, pause, death };
		global.recordMainMenuText = recordText;
		global.maxDistanceText = maxDistanceText;
		global.recordDeathCanvasText = recordDeathText;
		global.scoreDeathCanvasText = scoreDeathText;
		global.score1DeathCanvasText = score1DeathText;
		global.timeToResumeFromPause = 3;
		global.timerToResumeUI = timerText;
		global.gameController = gameController;
		global.audioControllerScript = audio;
		// The three effect sources are shared: AudioController is given the same instances further
		// down.
		global.audioSourceEffectsBallLeft = effectsLeft;
		global.audioSourceEffectsBallRight = effectsRight;
		global.audioSourceEffectsGeneric = effectsGeneric;
		global.audioSoundtrack = menuSource;
		global.mainMenuCanvasAnimator = mainMenuAnimator;
		global.canvasesAnimator = canvasesAnimator;
		global.offlineModeAnimator = offlineAnimator;
		global.ballLeftAnimator = leftAnimator;
		global.ballRightAnimator = rightAnimator;
		global.percentageToShowRevive = 50;
		global.PlayToTapLeft = playLeft;
		global.PlayToTapRight = playRight;
		global.PauseButton = pauseButton;
		global.firstTutorialDelay = 1;

		gameController.ghostLeftBall = Engine.ToAsset(ghostLeft);
		gameController.ghostRightBall = Engine.ToAsset(ghostRight);
		gameController.BALL = balls;
		gameController.balls1 = ballLeft;
		gameController.balls2 = ballRight;
		gameController.padreCamera = cameraParent;
		gameController.verticalLine = Make("VerticalLine", null, 0, 0);
		gameController.sourceAnimLeft = Asset<AnimationClip>("LeftBallJump");
		gameController.sourceAnimRight = Asset<AnimationClip>("RightBallJump");
		gameController.startSpeed = 10;
		gameController.endSpeed = 20;
		gameController.timeToReachEndSpeed = 60;
		gameController.timeToReachDeathSpeed = 2;
		gameController.ballsStartPosition = new Vector3(0, -6, 0);
		gameController.fasi = new[] { phase1, phase2 };
		// A root object, so it does not follow PadreCamera; it starts 12 above the origin.
		gameController.spawn = Make("Spawn", null, 0, 12);
		gameController.obstacles = Make("Obstacles");
		gameController.jumpLength = 1;
		gameController.particleLeftBallAnimator = leftParticle;
		gameController.particleRightBallAnimator = rightParticle;
		gameController.canvasesAnimator = canvasesAnimator;
		gameController.recordInGame = recordInGameText;
		gameController.scoreInGame = scoreText;
		gameController.coroncinaScoreInGame = crownScore;
		gameController.deltaDistance = 2;
		// Equals the two phases in fasi.
		gameController.fasiDaPregenerare = 2;
		gameController.ScreenDelimiter = screenDelimiter.transform;
		gameController.global = global;
		gameController.uiManagerScript = uiManager;
		gameController.audioControllerScript = audio;
		// missable false, so its single blue block at x 2 gets no MissedBlock though it is in its
		// lane; EndOfPrefab sits at y 1.
		gameController.revivePrefab = Obstacle("BOTH_Revive", false, ("Blu", 2, 0));
		gameController.destroyerRevive = destroyerRevive;
		gameController.slowSpeedWhenYouDead = 3;
		gameController.leftTouchNotifier = leftNotifier;
		gameController.rightTouchNotifier = rightNotifier;
		gameController.whereYouAreDead = whereYouAreDead.transform;

		// Each name must be a public AudioController field for the clip plus a public float field
		// with Volume appended: Type.GetField with one argument sees only public members, a
		// missing field gives null and SetValue then throws, and a Volume field of another type
		// rejects the boxed 1f.
		foreach (var clip in new[] { "jump", "landing", "makePoint", "wrongBlock", "ballShaking", "missedBlock", "enemySmiles", "eyesBlink", "ballDestruction", "revive", "reviveCollision", "reviveBoost", "newRecordInGame", "uiButtonTap", "showOptionsMenu", "closeOptionsMenu", "newRecordInUi", "scoreTextAppears", "voiceOverTallera", "voiceOverAle", "voiceOverElmerix" })
		{
			typeof(AudioController).GetField(clip).SetValue(audio, Asset<AudioClip>(clip));
			typeof(AudioController).GetField(clip + "Volume").SetValue(audio, 1f);
		}
		// The same clip object the menu source already holds, not a second asset.
		audio.soundtrackMenu = menuSource.clip;
		audio.soundtrackGameplay = Asset<AudioClip>("soundtrackGameplay");
		audio.soundtrackGameplayLoop = Asset<AudioClip>("soundtrackGameplayLoop");
		audio.soundtrackPause = Asset<AudioClip>("soundtrackPause");
		// Soundtrack slots: 1 menu, 2 gameplay, 2Loop its loop, 3 pause; the menu source is also
		// global.audioSoundtrack.
		audio.audioSourceSoundtrack1 = menuSource;
		audio.audioSourceSoundtrack2 = gameplaySource;
		audio.audioSourceSoundtrack2Loop = loopSource;
		audio.audioSourceSoundtrack3 = pauseSource;
		audio.audioSourceSoundEffectsBallLeft = effectsLeft;
		audio.audioSourceSoundEffectsBallRight = effectsRight;
		audio.audioSourceSoundEffectsGeneric = effectsGeneric;
		audio.muteButtonMainMenu = muteMainMenu;
		audio.audioActivatedMainMenu = activatedMainMenu;
		audio.audioMutedMainMenu = mutedMainMenu;
		audio.muteButtonPause = mutePause;
		audio.audioActivatedPause = activatedPause;
		audio.audioMutedPause = mutedPause;
		audio.pauseCanvas = pause;
		audio.canvasesAnimator = canvasesAnimator;
		audio.fadeOutTime = 1;
		audio.fadeInTime = 1;
	}
}
