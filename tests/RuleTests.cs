/*
 * Checks the rules under the jobs: how phases pick prefabs, that the string cipher round-trips and
 * fails on a wrong key or bad text, how records and the death screen are chosen, how the resume
 * countdown runs and is cancelled, and what Back does on each screen. The tests seed Unity's
 * random generator or drive Global and Game directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void Phases_NeverRepeatAPrefab_LimitTheSameSide_KeepTheBalanceInRange_AndDrawTheSpecialCount()
	{
		// Sixty seeded generations per phase check each rule. No prefab may appear twice in a row,
		// and at most maxSameSide prefabs may come from one side, with BOTH breaking a run. A
		// balance of +1 per scoring block and -1 otherwise must stay in range, and special prefabs
		// are skipped.
		foreach (var name in new[] { "Fase1", "Fase2" })
		{
			var phase = C<StrutturaFase>(name);
			var special = phase.prefabAltraFase.prefab;
			var counts = new HashSet<int>();
			for (int seed = 0; seed < 60; seed++)
			{
				phase.ResetFase(false);
				UnityEngine.Random.InitState(seed);
				phase.GeneraFase();
				var made = Field<GameObject[]>(phase, "prefabGenerati");
				counts.Add(made.Count(special.Contains));
				long balance = 0;
				int run = 0;
				string side = null;
				for (int i = 0; i < made.Length; i++)
				{
					if (i > 0) Assert.NotSame(made[i - 1], made[i]);
					string s = made[i].name.Split('_')[0];
					// A prefab's side is the part of its name before '_', so LEFT_Rosso counts for
					// LEFT.
					run = s == side && s != "BOTH" ? run + 1 : 1;
					side = s;
					Assert.True(run <= phase.maxSameSide, $"{name}: {run} on {s} in a row");
					if (special.Contains(made[i])) continue;
					foreach (var block in made[i].GetComponentsInChildren<Transform>().Where(t => t.name.Contains("Ostacolo")).OrderBy(t => t.position.y))
					{
						balance += phase.MakesPoint(block) ? 1 : -1;
						Assert.InRange(balance, phase.rangeMin, phase.rangeMax);
					}
				}
			}
			// Across the seeds, the number of specials must take every value from 0 up to one less
			// than the length of percentualeQuantitaPrefabAltraFase.
			Assert.Equal(Enumerable.Range(0, phase.percentualeQuantitaPrefabAltraFase.Length), counts.OrderBy(c => c));
		}

		var all = C<StrutturaFase>("Fase2");
		// A prefab is completely correct when its colours match its side: red for LEFT, blue for
		// RIGHT, and red then blue for BOTH.
		bool Correct(string prefab) => all.IsPrefabCompletelyCorrect(all.prefab.First(p => p.name == prefab));
		Assert.True(Correct("LEFT_Rosso"));
		Assert.False(Correct("LEFT_Blu"));
		Assert.True(Correct("RIGHT_Blu"));
		Assert.False(Correct("RIGHT_Rosso"));
		Assert.True(Correct("BOTH_RossoBlu"));
		Assert.False(Correct("BOTH_BluRosso"));
	}

	[Fact]
	public void Crypto_RoundTrips_AndAWrongKeyOrBrokenTextFails()
	{
		var crypto = new Crypto();
		byte[] key = SHA256.HashData(Encoding.ASCII.GetBytes("key")), other = SHA256.HashData(Encoding.ASCII.GetBytes("other")), iv = new byte[16];
		string secret = crypto.EncryptString("1234", key, iv);
		Assert.NotEqual("1234", secret);
		Assert.Equal("1234", crypto.DecryptString(secret, key, iv));
		// A wrong key fails with a cryptographic error, and text that is not Base64 fails with
		// some exception.
		Assert.ThrowsAny<CryptographicException>(() => crypto.DecryptString(secret, other, iv));
		Assert.ThrowsAny<Exception>(() => crypto.DecryptString("not base64!", key, iv));
	}

	[Fact]
	public void Records_KeepTheLarger_AndTheDeathScreenFollowsTheReviveRules()
	{
		Assert.True(Global.updateRecord(10));
		Assert.False(Global.updateRecord(4));
		// A larger value returns true, but with false as the second argument it is not stored, so
		// the record stays 10.
		Assert.True(Global.updateRecord(12, false));
		Assert.Equal(10, Global.getRecord());
		Assert.True(Global.updateMaxDistance(8));
		Assert.False(Global.updateMaxDistance(3));
		Assert.Equal(8, Global.getMaxDistance());

		string DeathScreen(int score)
		{
			Global.StartOrStopMatch(true);
			for (int i = 0; i < score; i++) Game.incrementScore();
			Global.Death();
			return State("Canvases");
		}
		// A score of 4 gives the continue screen and 5 the revive screen; once the revive is used,
		// continue again. Offline, 5 gives continue, and 11 beats the record of 10 and gives a new
		// record.
		Assert.Equal("DeathNoRecordAndContinueAppears", DeathScreen(4));
		Assert.Equal("DeathNoRecordAndReviveAppears", DeathScreen(5));
		Game.DestroyObstaclesIsScreen();
		Global.Death();
		Assert.Equal("DeathNoRecordAndContinueAppears", State("Canvases"));

		Run("network off");
		Assert.Equal("DeathNoRecordAndContinueAppears", DeathScreen(5));
		Assert.Equal("DeathNewRecordAndNewGameAppears", DeathScreen(11));
		Assert.Equal(11, Global.getRecord());
	}

	[Fact]
	public void PauseCountdown_ShowsTheSecondsLeft_AndIsDroppedWhenTheGameScreenLeaves()
	{
		StartRun();
		Run("send MainCamera Play false");
		Run("send MainCamera ResumeFromPause");
		var digits = new List<string>();
		for (int i = 0; i < 160; i++)
		{
			Step(1);
			if (digits.LastOrDefault() != Text("TimerToResume")) digits.Add(Text("TimerToResume"));
		}
		// The countdown shows 3, 2 and 1, then clears and play resumes. Leaving to pause cancels
		// it, and SetCounterToMethod writes the given number.
		Assert.Equal(new[] { "3", "2", "1" }, digits.Take(3));
		Assert.Equal("", digits.Last());
		Assert.True(Global.IsPlaying());

		Run("send MainCamera Play false");
		Run("send MainCamera ResumeFromPause");
		Step(5);
		Run("send UiManager ChangeSceneCalled Pause_Canvas");
		Step(200);
		Assert.False(Global.IsPlaying());
		Assert.Equal("", Text("TimerToResume"));
		Run("send UiManager SetCounterToMethod 2");
		Assert.Equal("2", Text("TimerToResume"));
	}

	[Fact]
	public void Back_FromDeathPlays_FromTheGameStops_FromTheMainMenuExits()
	{
		StartRun();
		Run("send MainCamera Play false");
		Run("send UiManager ChangeSceneCalled Death_Canvas");
		// Back from death resumes play, Back from the game goes to the main menu and stops play,
		// and Back from the main menu quits.
		Run("send MainCamera Back");
		Assert.Equal("Game_Canvas", Top);
		Assert.True(Global.IsPlaying());
		Run("send MainCamera Back");
		Assert.Equal("MainMenu_Canvas", Top);
		Assert.False(Global.IsPlaying());
		Run("send MainCamera Back");
		Assert.True(Engine.quit);
	}
}
