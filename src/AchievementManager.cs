/*
 * Keeps the player's progress for each Play Games achievement in memory, copies it to and from
 * SaveManager's saveData, and sends it to the Play Games service when asked. Gameplay code changes
 * a value with the Set, Add or SetAndCheck methods, and the matching Check method then reports it.
 * OnLoad and OnSave are registered with SaveManager in Awake and copy every value between the
 * _current fields and saveData, so those fields hold the live state between a load and a save.
 * Counter achievements report a step value scaled to 0–100 through SetStepsAtLeast. Flag
 * achievements report 100 through Social.ReportProgress once their flag is true.
 */
using System;
using System.Collections;
using UnityEngine;
using GooglePlayGames;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
/// <summary>
/// All progress sits in instance fields of this component, and nothing here reports on a timer, so
/// each report waits for a Check call from gameplay code.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
	/// <summary>
	/// Runs the inherited Awake first, then subscribes the two save hooks. SaveManager.Instance
	/// must already be reachable here, because both listeners are added through it.
	/// </summary>
	private void Awake()
	{
		base.Awake();
		// OnLoad overwrites every _current field from saveData, so any value set on this component
		// before a load fires is replaced by the saved one.
		SaveManager.Instance.AddOnLoadListener(OnLoad);
		SaveManager.Instance.AddOnSaveListener(OnSave);
	}

	/// <summary>
	/// Copies each saved value into its matching field: bools for one-off achievements and ints for
	/// counters. It only fills local state and runs no Check, so the service hears nothing about
	/// loaded progress until a Check method is called.
	/// </summary>
	public void OnLoad()
	{
		// The list mirrors OnSave. A new achievement needs a line in both, or its progress is
		// either never restored or never written back.
		Newbie_current = SaveManager.Instance.saveData.Newbie;
		Heaven_current = SaveManager.Instance.saveData.Heaven;
		Earth_current = SaveManager.Instance.saveData.Earth;
		Limbo_current = SaveManager.Instance.saveData.Limbo;
		Purgatory_current = SaveManager.Instance.saveData.Purgatory;
		Inferno_current = SaveManager.Instance.saveData.Inferno;
		Abyss_current = SaveManager.Instance.saveData.Abyss;
		HeavenPro_current = SaveManager.Instance.saveData.HeavenPro;
		EarthPro_current = SaveManager.Instance.saveData.EarthPro;
		LimboPro_current = SaveManager.Instance.saveData.LimboPro;
		PurgatoryPro_current = SaveManager.Instance.saveData.PurgatoryPro;
		InfernoPro_current = SaveManager.Instance.saveData.InfernoPro;
		AbyssPro_current = SaveManager.Instance.saveData.AbyssPro;
		HyperSwitch_current = SaveManager.Instance.saveData.HyperSwitch;
		HyperSwitchPro_current = SaveManager.Instance.saveData.HyperSwitchPro;
		// Counters come back as raw counts, not percentages. The Check coroutines scale them
		// against the matching _total only when they report.
		ItWasAnAccident_current = SaveManager.Instance.saveData.ItWasAnAccident;
		NoWayItsImpossible_current = SaveManager.Instance.saveData.NoWayItsImpossible;
		Sadistic_current = SaveManager.Instance.saveData.Sadistic;
		NaturalSelection_current = SaveManager.Instance.saveData.NaturalSelection;
		Chameleon_current = SaveManager.Instance.saveData.Chameleon;
		DarwinFan_current = SaveManager.Instance.saveData.DarwinFan;
		Restless_current = SaveManager.Instance.saveData.Restless;
		CrazySprings_current = SaveManager.Instance.saveData.CrazySprings;
		Kangaroo_current = SaveManager.Instance.saveData.Kangaroo;
		Lazy_current = SaveManager.Instance.saveData.Lazy;
		Cheater_current = SaveManager.Instance.saveData.Cheater;
		// The World counters are stored the same way as the other counters; a saved value above
		// the total is kept as it is and is still sent as 100.
		World1_current = SaveManager.Instance.saveData.World1;
		World1Pro_current = SaveManager.Instance.saveData.World1Pro;
		World2_current = SaveManager.Instance.saveData.World2;
		World2Pro_current = SaveManager.Instance.saveData.World2Pro;
		World3_current = SaveManager.Instance.saveData.World3;
		World3Pro_current = SaveManager.Instance.saveData.World3Pro;
		Hamlet_current = SaveManager.Instance.saveData.Hamlet;
		Village_current = SaveManager.Instance.saveData.Village;
		Town_current = SaveManager.Instance.saveData.Town;
		City_current = SaveManager.Instance.saveData.City;
		Metropolis_current = SaveManager.Instance.saveData.Metropolis;
		Megalopolis_current = SaveManager.Instance.saveData.Megalopolis;
		HamletPro_current = SaveManager.Instance.saveData.HamletPro;
		VillagePro_current = SaveManager.Instance.saveData.VillagePro;
		TownPro_current = SaveManager.Instance.saveData.TownPro;
		CityPro_current = SaveManager.Instance.saveData.CityPro;
		MetropolisPro_current = SaveManager.Instance.saveData.MetropolisPro;
		MegalopolisPro_current = SaveManager.Instance.saveData.MegalopolisPro;
	}

	/// <summary>
	/// Writes the live fields back into saveData when SaveManager raises its save event. It writes
	/// whatever is in memory, including counters past their total and flags that were set but never
	/// reported.
	/// </summary>
	public void OnSave()
	{
		// The order of these assignments does not matter, since each one touches a different
		// saveData field and reads only its own _current value.
		SaveManager.Instance.saveData.Newbie = Newbie_current;
		SaveManager.Instance.saveData.Heaven = Heaven_current;
		SaveManager.Instance.saveData.Earth = Earth_current;
		SaveManager.Instance.saveData.Limbo = Limbo_current;
		SaveManager.Instance.saveData.Purgatory = Purgatory_current;
		SaveManager.Instance.saveData.Inferno = Inferno_current;
		SaveManager.Instance.saveData.Abyss = Abyss_current;
		SaveManager.Instance.saveData.HeavenPro = HeavenPro_current;
		SaveManager.Instance.saveData.EarthPro = EarthPro_current;
		SaveManager.Instance.saveData.LimboPro = LimboPro_current;
		SaveManager.Instance.saveData.PurgatoryPro = PurgatoryPro_current;
		SaveManager.Instance.saveData.InfernoPro = InfernoPro_current;
		SaveManager.Instance.saveData.AbyssPro = AbyssPro_current;
		SaveManager.Instance.saveData.HyperSwitch = HyperSwitch_current;
		SaveManager.Instance.saveData.HyperSwitchPro = HyperSwitchPro_current;
		SaveManager.Instance.saveData.ItWasAnAccident = ItWasAnAccident_current;
		SaveManager.Instance.saveData.NoWayItsImpossible = NoWayItsImpossible_current;
		SaveManager.Instance.saveData.Sadistic = Sadistic_current;
		SaveManager.Instance.saveData.NaturalSelection = NaturalSelection_current;
		SaveManager.Instance.saveData.Chameleon = Chameleon_current;
		SaveManager.Instance.saveData.DarwinFan = DarwinFan_current;
		SaveManager.Instance.saveData.Restless = Restless_current;
		SaveManager.Instance.saveData.CrazySprings = CrazySprings_current;
		SaveManager.Instance.saveData.Kangaroo = Kangaroo_current;
		SaveManager.Instance.saveData.Lazy = Lazy_current;
		SaveManager.Instance.saveData.Cheater = Cheater_current;
		// The World counts are saved raw, so a total changed in code rescales old saves on the
		// next check without any change to the saved data.
		SaveManager.Instance.saveData.World1 = World1_current;
		SaveManager.Instance.saveData.World1Pro = World1Pro_current;
		SaveManager.Instance.saveData.World2 = World2_current;
		SaveManager.Instance.saveData.World2Pro = World2Pro_current;
		SaveManager.Instance.saveData.World3 = World3_current;
		SaveManager.Instance.saveData.World3Pro = World3Pro_current;
		SaveManager.Instance.saveData.Hamlet = Hamlet_current;
		SaveManager.Instance.saveData.Village = Village_current;
		SaveManager.Instance.saveData.Town = Town_current;
		SaveManager.Instance.saveData.City = City_current;
		SaveManager.Instance.saveData.Metropolis = Metropolis_current;
		SaveManager.Instance.saveData.Megalopolis = Megalopolis_current;
		SaveManager.Instance.saveData.HamletPro = HamletPro_current;
		SaveManager.Instance.saveData.VillagePro = VillagePro_current;
		SaveManager.Instance.saveData.TownPro = TownPro_current;
		SaveManager.Instance.saveData.CityPro = CityPro_current;
		SaveManager.Instance.saveData.MetropolisPro = MetropolisPro_current;
		SaveManager.Instance.saveData.MegalopolisPro = MegalopolisPro_current;
	}

	/// <summary>
	/// Two guards come before any service call. An empty id returns at once, and a signed-out local
	/// user returns without starting the coroutine. In the signed-out case nothing is queued: the
	/// count stays in memory and in saves, and only a later call after sign-in reports it.
	/// </summary>
	public void CheckItWasAnAccident()
	{
		// Compares the id constant with the empty string, so only an id that is exactly empty
		// stops here.
		if(string.Empty.Equals(ItWasAnAccident))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckItWasAnAccidentCoroutine());
	}

	/// <summary>
	/// StartCoroutine runs this body synchronously up to its first yield, so the unlock query and
	/// the report happen in the calling frame. The trailing yield only ends the coroutine on the
	/// next frame.
	/// </summary>
	private IEnumerator CheckItWasAnAccidentCoroutine()
	{
		// Achievements that are already unlocked are skipped, so repeated checks after completion
		// send no further reports.
		if(!PlayGamesPlatform.Instance.GetAchievement(ItWasAnAccident).IsUnlocked)
		{
			// The comparison is strict. A count equal to the total takes the else branch, where
			// 100*100/100 also gives 100, so both branches send 100 from the total upward.
			if(ItWasAnAccident_current > ItWasAnAccident_total)
			{
				// Counts past the total are pinned to 100 rather than scaled, so this branch never
				// sends more than 100. The callback ignores the success flag.
				PlayGamesPlatform.Instance.SetStepsAtLeast(ItWasAnAccident, 100, (success) =>
				{
				});
			}
			else
			{
				// Integer scaling. With a total of 100 the step equals the raw count, e.g. 37
				// sends 37. SetStepsAtLeast asks the service for at least this many steps, so a
				// repeated check with the same count sends the same request again.
				PlayGamesPlatform.Instance.SetStepsAtLeast(ItWasAnAccident, ItWasAnAccident_current*100/ItWasAnAccident_total, (success) =>
				{
				});
			}
		}

		// This is the only yield. Nothing waits on the report callback, so the coroutine finishes
		// whatever the report's outcome.
		yield return null;
	}

	/// <summary>
	/// Same guard pattern as CheckItWasAnAccident. The counter can be changed many times before
	/// this is called, and only its value at call time is reported.
	/// </summary>
	public void CheckNoWayItsImpossible()
	{
		if(string.Empty.Equals(NoWayItsImpossible))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckNoWayItsImpossibleCoroutine());
	}

	private IEnumerator CheckNoWayItsImpossibleCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(NoWayItsImpossible).IsUnlocked)
		{
			if(NoWayItsImpossible_current > NoWayItsImpossible_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(NoWayItsImpossible, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 500, five counts make one step: 123 gives 12300/500 = 24,
				// truncated from 24.6.
				PlayGamesPlatform.Instance.SetStepsAtLeast(NoWayItsImpossible, NoWayItsImpossible_current*100/NoWayItsImpossible_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// A gameplay caller typically pairs AddSadisticValue with this call. Calling it twice with no
	/// change in between sends the same step twice.
	/// </summary>
	public void CheckSadistic()
	{
		if(string.Empty.Equals(Sadistic))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckSadisticCoroutine());
	}

	private IEnumerator CheckSadisticCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Sadistic).IsUnlocked)
		{
			if(Sadistic_current > Sadistic_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(Sadistic, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 1000, 999 gives 99 and 1000 gives 100 through this branch. The
				// division truncates, so 100 is reached only at the total itself.
				PlayGamesPlatform.Instance.SetStepsAtLeast(Sadistic, Sadistic_current*100/Sadistic_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// The counter is reported only while the local user is authenticated; counts gathered while
	/// signed out remain in memory and saves.
	/// </summary>
	public void CheckNaturalSelection()
	{
		if(string.Empty.Equals(NaturalSelection))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckNaturalSelectionCoroutine());
	}

	private IEnumerator CheckNaturalSelectionCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(NaturalSelection).IsUnlocked)
		{
			if(NaturalSelection_current > NaturalSelection_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(NaturalSelection, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 400, 100 gives 25, and 3 gives 300/400 = 0, so the first three
				// counts send zero steps.
				PlayGamesPlatform.Instance.SetStepsAtLeast(NaturalSelection, NaturalSelection_current*100/NaturalSelection_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the colour counter; it checks nothing locally beyond the id and the sign-in
	/// state.
	/// </summary>
	public void CheckChameleon()
	{
		if(string.Empty.Equals(Chameleon))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckChameleonCoroutine());
	}

	private IEnumerator CheckChameleonCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Chameleon).IsUnlocked)
		{
			if(Chameleon_current > Chameleon_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(Chameleon, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 4500, 1234 gives 123400/4500 = 27, truncated from about 27.4.
				PlayGamesPlatform.Instance.SetStepsAtLeast(Chameleon, Chameleon_current*100/Chameleon_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the DarwinFan counter; like the other checks it returns quietly when signed
	/// out.
	/// </summary>
	public void CheckDarwinFan()
	{
		if(string.Empty.Equals(DarwinFan))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckDarwinFanCoroutine());
	}

	private IEnumerator CheckDarwinFanCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(DarwinFan).IsUnlocked)
		{
			if(DarwinFan_current > DarwinFan_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(DarwinFan, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 9500, 5000 gives 500000/9500 = 52, truncated from about 52.6.
				PlayGamesPlatform.Instance.SetStepsAtLeast(DarwinFan, DarwinFan_current*100/DarwinFan_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Restless counter.
	/// </summary>
	public void CheckRestless()
	{
		if(string.Empty.Equals(Restless))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckRestlessCoroutine());
	}

	private IEnumerator CheckRestlessCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Restless).IsUnlocked)
		{
			if(Restless_current > Restless_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(Restless, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 1500, 1499 gives 149900/1500 = 99, so the last count before the
				// total still shows 99.
				PlayGamesPlatform.Instance.SetStepsAtLeast(Restless, Restless_current*100/Restless_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the CrazySprings counter.
	/// </summary>
	public void CheckCrazySprings()
	{
		if(string.Empty.Equals(CrazySprings))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckCrazySpringsCoroutine());
	}

	private IEnumerator CheckCrazySpringsCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(CrazySprings).IsUnlocked)
		{
			if(CrazySprings_current > CrazySprings_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(CrazySprings, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 20000, 150 gives 15000/20000 = 0. The first step appears only at
				// 200 counts.
				PlayGamesPlatform.Instance.SetStepsAtLeast(CrazySprings, CrazySprings_current*100/CrazySprings_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Kangaroo counter.
	/// </summary>
	public void CheckKangaroo()
	{
		if(string.Empty.Equals(Kangaroo))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckKangarooCoroutine());
	}

	private IEnumerator CheckKangarooCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Kangaroo).IsUnlocked)
		{
			if(Kangaroo_current > Kangaroo_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(Kangaroo, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 40000, 399 gives 0, 400 gives 1 and 39999 gives 99. The largest
				// product before the cap, 40000*100, fits easily in an int.
				PlayGamesPlatform.Instance.SetStepsAtLeast(Kangaroo, Kangaroo_current*100/Kangaroo_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Lazy counter, which has the smallest total of the counters.
	/// </summary>
	public void CheckLazy()
	{
		if(string.Empty.Equals(Lazy))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckLazyCoroutine());
	}

	private IEnumerator CheckLazyCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Lazy).IsUnlocked)
		{
			if(Lazy_current > Lazy_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(Lazy, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 10, each count is worth ten steps: 3 gives 30 and 10 gives 100.
				PlayGamesPlatform.Instance.SetStepsAtLeast(Lazy, Lazy_current*100/Lazy_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Cheater counter.
	/// </summary>
	public void CheckCheater()
	{
		if(string.Empty.Equals(Cheater))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckCheaterCoroutine());
	}

	private IEnumerator CheckCheaterCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Cheater).IsUnlocked)
		{
			if(Cheater_current > Cheater_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(Cheater, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 50, each count is worth two steps: 7 gives 14.
				PlayGamesPlatform.Instance.SetStepsAtLeast(Cheater, Cheater_current*100/Cheater_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// World checks follow the same pattern as the other counters and need an explicit call after
	/// AddWorld1Value or SetWorld1Value.
	/// </summary>
	public void CheckWorld1()
	{
		if(string.Empty.Equals(World1))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckWorld1Coroutine());
	}

	private IEnumerator CheckWorld1Coroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(World1).IsUnlocked)
		{
			if(World1_current > World1_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(World1, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 6, 1 gives 100/6 = 16 and 5 gives 83, so truncation leaves every
				// partial value short of its exact share.
				PlayGamesPlatform.Instance.SetStepsAtLeast(World1, World1_current*100/World1_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the World1Pro counter.
	/// </summary>
	public void CheckWorld1Pro()
	{
		if(string.Empty.Equals(World1Pro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckWorld1ProCoroutine());
	}

	private IEnumerator CheckWorld1ProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(World1Pro).IsUnlocked)
		{
			if(World1Pro_current > World1Pro_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(World1Pro, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 12, 5 gives 41 and 11 gives 91.
				PlayGamesPlatform.Instance.SetStepsAtLeast(World1Pro, World1Pro_current*100/World1Pro_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the World2 counter.
	/// </summary>
	public void CheckWorld2()
	{
		if(string.Empty.Equals(World2))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckWorld2Coroutine());
	}

	private IEnumerator CheckWorld2Coroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(World2).IsUnlocked)
		{
			if(World2_current > World2_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(World2, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 6, 2 gives 33 and 3 gives 50.
				PlayGamesPlatform.Instance.SetStepsAtLeast(World2, World2_current*100/World2_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the World2Pro counter.
	/// </summary>
	public void CheckWorld2Pro()
	{
		if(string.Empty.Equals(World2Pro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckWorld2ProCoroutine());
	}

	private IEnumerator CheckWorld2ProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(World2Pro).IsUnlocked)
		{
			if(World2Pro_current > World2Pro_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(World2Pro, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 12, 7 gives 700/12 = 58.
				PlayGamesPlatform.Instance.SetStepsAtLeast(World2Pro, World2Pro_current*100/World2Pro_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the World3 counter.
	/// </summary>
	public void CheckWorld3()
	{
		if(string.Empty.Equals(World3))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckWorld3Coroutine());
	}

	private IEnumerator CheckWorld3Coroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(World3).IsUnlocked)
		{
			if(World3_current > World3_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(World3, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 6, 4 gives 66, truncated from 66.7.
				PlayGamesPlatform.Instance.SetStepsAtLeast(World3, World3_current*100/World3_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the World3Pro counter, the last of the counter checks.
	/// </summary>
	public void CheckWorld3Pro()
	{
		if(string.Empty.Equals(World3Pro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckWorld3ProCoroutine());
	}

	private IEnumerator CheckWorld3ProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(World3Pro).IsUnlocked)
		{
			if(World3Pro_current > World3Pro_total)
			{
				PlayGamesPlatform.Instance.SetStepsAtLeast(World3Pro, 100, (success) =>
				{
				});
			}
			else
			{
				// With a total of 12, 9 gives exactly 75.
				PlayGamesPlatform.Instance.SetStepsAtLeast(World3Pro, World3Pro_current*100/World3Pro_total, (success) =>
				{
				});
			}
		}

		yield return null;
	}

	/// <summary>
	/// Flag checks share the counter guards. They are called either directly or through the
	/// matching SetAndCheck method.
	/// </summary>
	public void CheckNewbie()
	{
		if(string.Empty.Equals(Newbie))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckNewbieCoroutine());
	}

	/// <summary>
	/// Flag achievements skip the step maths: they report 100 once the flag is true and the service
	/// says the achievement is still locked. A false flag sends nothing, so clearing a flag never
	/// changes anything on the service.
	/// </summary>
	private IEnumerator CheckNewbieCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Newbie).IsUnlocked && Newbie_current == true)
		{
			// In Social.ReportProgress, 100 marks full completion, which the Play Games plugin
			// treats as an unlock. The callback ignores the success flag, so a failed unlock is
			// sent again only by a later Check while the flag stays true.
			Social.ReportProgress(Newbie, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckHeaven()
	{
		if(string.Empty.Equals(Heaven))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckHeavenCoroutine());
	}

	private IEnumerator CheckHeavenCoroutine()
	{
		// The && evaluates left to right, so the unlock query is made even when Heaven_current is
		// false. Only then does the flag decide whether anything is sent.
		if(!PlayGamesPlatform.Instance.GetAchievement(Heaven).IsUnlocked && Heaven_current == true)
		{
			Social.ReportProgress(Heaven, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Callable on its own, e.g. after sign-in, to push a flag stored earlier with SetEarthValue.
	/// </summary>
	public void CheckEarth()
	{
		if(string.Empty.Equals(Earth))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckEarthCoroutine());
	}

	private IEnumerator CheckEarthCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Earth).IsUnlocked && Earth_current == true)
		{
			Social.ReportProgress(Earth, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Limbo flag.
	/// </summary>
	public void CheckLimbo()
	{
		if(string.Empty.Equals(Limbo))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckLimboCoroutine());
	}

	private IEnumerator CheckLimboCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Limbo).IsUnlocked && Limbo_current == true)
		{
			Social.ReportProgress(Limbo, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Purgatory flag.
	/// </summary>
	public void CheckPurgatory()
	{
		if(string.Empty.Equals(Purgatory))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckPurgatoryCoroutine());
	}

	private IEnumerator CheckPurgatoryCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Purgatory).IsUnlocked && Purgatory_current == true)
		{
			Social.ReportProgress(Purgatory, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Inferno flag.
	/// </summary>
	public void CheckInferno()
	{
		if(string.Empty.Equals(Inferno))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckInfernoCoroutine());
	}

	private IEnumerator CheckInfernoCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Inferno).IsUnlocked && Inferno_current == true)
		{
			Social.ReportProgress(Inferno, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Abyss flag.
	/// </summary>
	public void CheckAbyss()
	{
		if(string.Empty.Equals(Abyss))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckAbyssCoroutine());
	}

	private IEnumerator CheckAbyssCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Abyss).IsUnlocked && Abyss_current == true)
		{
			Social.ReportProgress(Abyss, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// The Pro flags are separate achievements with their own ids, and each one is checked
	/// independently of its plain counterpart.
	/// </summary>
	public void CheckHeavenPro()
	{
		if(string.Empty.Equals(HeavenPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckHeavenProCoroutine());
	}

	private IEnumerator CheckHeavenProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(HeavenPro).IsUnlocked && HeavenPro_current == true)
		{
			Social.ReportProgress(HeavenPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckEarthPro()
	{
		if(string.Empty.Equals(EarthPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckEarthProCoroutine());
	}

	private IEnumerator CheckEarthProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(EarthPro).IsUnlocked && EarthPro_current == true)
		{
			Social.ReportProgress(EarthPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckLimboPro()
	{
		if(string.Empty.Equals(LimboPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckLimboProCoroutine());
	}

	private IEnumerator CheckLimboProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(LimboPro).IsUnlocked && LimboPro_current == true)
		{
			Social.ReportProgress(LimboPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckPurgatoryPro()
	{
		if(string.Empty.Equals(PurgatoryPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckPurgatoryProCoroutine());
	}

	private IEnumerator CheckPurgatoryProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(PurgatoryPro).IsUnlocked && PurgatoryPro_current == true)
		{
			Social.ReportProgress(PurgatoryPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckInfernoPro()
	{
		if(string.Empty.Equals(InfernoPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckInfernoProCoroutine());
	}

	private IEnumerator CheckInfernoProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(InfernoPro).IsUnlocked && InfernoPro_current == true)
		{
			Social.ReportProgress(InfernoPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckAbyssPro()
	{
		if(string.Empty.Equals(AbyssPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckAbyssProCoroutine());
	}

	private IEnumerator CheckAbyssProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(AbyssPro).IsUnlocked && AbyssPro_current == true)
		{
			Social.ReportProgress(AbyssPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Called by SetAndCheckHyperSwitchValue and also callable alone to report a flag that was set
	/// while signed out.
	/// </summary>
	public void CheckHyperSwitch()
	{
		if(string.Empty.Equals(HyperSwitch))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckHyperSwitchCoroutine());
	}

	private IEnumerator CheckHyperSwitchCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(HyperSwitch).IsUnlocked && HyperSwitch_current == true)
		{
			Social.ReportProgress(HyperSwitch, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckHyperSwitchPro()
	{
		if(string.Empty.Equals(HyperSwitchPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckHyperSwitchProCoroutine());
	}

	private IEnumerator CheckHyperSwitchProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(HyperSwitchPro).IsUnlocked && HyperSwitchPro_current == true)
		{
			Social.ReportProgress(HyperSwitchPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Hamlet flag.
	/// </summary>
	public void CheckHamlet()
	{
		if(string.Empty.Equals(Hamlet))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckHamletCoroutine());
	}

	private IEnumerator CheckHamletCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Hamlet).IsUnlocked && Hamlet_current == true)
		{
			Social.ReportProgress(Hamlet, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckVillage()
	{
		if(string.Empty.Equals(Village))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckVillageCoroutine());
	}

	private IEnumerator CheckVillageCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Village).IsUnlocked && Village_current == true)
		{
			Social.ReportProgress(Village, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckTown()
	{
		if(string.Empty.Equals(Town))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckTownCoroutine());
	}

	private IEnumerator CheckTownCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Town).IsUnlocked && Town_current == true)
		{
			Social.ReportProgress(Town, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckCity()
	{
		if(string.Empty.Equals(City))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckCityCoroutine());
	}

	private IEnumerator CheckCityCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(City).IsUnlocked && City_current == true)
		{
			Social.ReportProgress(City, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckMetropolis()
	{
		if(string.Empty.Equals(Metropolis))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckMetropolisCoroutine());
	}

	private IEnumerator CheckMetropolisCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Metropolis).IsUnlocked && Metropolis_current == true)
		{
			Social.ReportProgress(Metropolis, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the Megalopolis flag.
	/// </summary>
	public void CheckMegalopolis()
	{
		if(string.Empty.Equals(Megalopolis))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckMegalopolisCoroutine());
	}

	private IEnumerator CheckMegalopolisCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(Megalopolis).IsUnlocked && Megalopolis_current == true)
		{
			Social.ReportProgress(Megalopolis, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckHamletPro()
	{
		if(string.Empty.Equals(HamletPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckHamletProCoroutine());
	}

	private IEnumerator CheckHamletProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(HamletPro).IsUnlocked && HamletPro_current == true)
		{
			Social.ReportProgress(HamletPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckVillagePro()
	{
		if(string.Empty.Equals(VillagePro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckVillageProCoroutine());
	}

	private IEnumerator CheckVillageProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(VillagePro).IsUnlocked && VillagePro_current == true)
		{
			Social.ReportProgress(VillagePro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckTownPro()
	{
		if(string.Empty.Equals(TownPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckTownProCoroutine());
	}

	private IEnumerator CheckTownProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(TownPro).IsUnlocked && TownPro_current == true)
		{
			Social.ReportProgress(TownPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckCityPro()
	{
		if(string.Empty.Equals(CityPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckCityProCoroutine());
	}

	private IEnumerator CheckCityProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(CityPro).IsUnlocked && CityPro_current == true)
		{
			Social.ReportProgress(CityPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	public void CheckMetropolisPro()
	{
		if(string.Empty.Equals(MetropolisPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckMetropolisProCoroutine());
	}

	private IEnumerator CheckMetropolisProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(MetropolisPro).IsUnlocked && MetropolisPro_current == true)
		{
			Social.ReportProgress(MetropolisPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for the last flag check; it follows the same rules as the other flag checks.
	/// </summary>
	public void CheckMegalopolisPro()
	{
		if(string.Empty.Equals(MegalopolisPro))
			return;
		if(Social.localUser.authenticated)
			StartCoroutine(CheckMegalopolisProCoroutine());
	}

	private IEnumerator CheckMegalopolisProCoroutine()
	{
		if(!PlayGamesPlatform.Instance.GetAchievement(MegalopolisPro).IsUnlocked && MegalopolisPro_current == true)
		{
			Social.ReportProgress(MegalopolisPro, 100d, (success) =>
			{
			});
		}

		yield return null;
	}

	/// <summary>
	/// The id is passed to PlayGamesPlatform for the unlock query and the steps. The Check guard
	/// compares it with the empty string.
	/// </summary>
	public const string ItWasAnAccident = "ACHIEVEMENT_ID_IT_WAS_AN_ACCIDENT";
	/// <summary>
	/// Raw count, restored from saveData.ItWasAnAccident by OnLoad. No bound is applied here, so it
	/// can exceed the total.
	/// </summary>
	private int ItWasAnAccident_current = 0;
	/// <summary>
	/// Divisor for step scaling. With 100, the step equals the count up to 100. It must stay
	/// non-zero, because the Check coroutine divides by it whenever the count is at or below it.
	/// </summary>
	private int ItWasAnAccident_total = 100;
	/// <summary>
	/// Overwrites the count outright and reports nothing. Call CheckItWasAnAccident to send the new
	/// value.
	/// </summary>
	public void SetItWasAnAccidentValue(int value)
	{
		ItWasAnAccident_current = value;
	}

	/// <summary>
	/// Adds with no bound or check. A negative value lowers the local count, and the next check
	/// then sends the lower step.
	/// </summary>
	public void AddItWasAnAccidentValue(int value)
	{
		ItWasAnAccident_current = ItWasAnAccident_current + value;
	}

	public const string NoWayItsImpossible = "ACHIEVEMENT_ID_NO_WAY_ITS_IMPOSSIBLE";
	private int NoWayItsImpossible_current = 0;
	/// <summary>
	/// Five counts per step when scaled.
	/// </summary>
	private int NoWayItsImpossible_total = 500;
	/// <summary>
	/// Replaces the count, e.g. when a total kept elsewhere is copied in whole.
	/// </summary>
	public void SetNoWayItsImpossibleValue(int value)
	{
		NoWayItsImpossible_current = value;
	}

	/// <summary>
	/// Accumulates and reports nothing; a Check call must follow to update the service.
	/// </summary>
	public void AddNoWayItsImpossibleValue(int value)
	{
		NoWayItsImpossible_current = NoWayItsImpossible_current + value;
	}

	public const string Sadistic = "ACHIEVEMENT_ID_SADISTIC";
	private int Sadistic_current = 0;
	/// <summary>
	/// Ten counts per step when scaled.
	/// </summary>
	private int Sadistic_total = 1000;
	public void SetSadisticValue(int value)
	{
		Sadistic_current = value;
	}

	public void AddSadisticValue(int value)
	{
		Sadistic_current = Sadistic_current + value;
	}

	public const string NaturalSelection = "ACHIEVEMENT_ID_NATURAL_SELECTION";
	private int NaturalSelection_current = 0;
	/// <summary>
	/// Four counts per step when scaled.
	/// </summary>
	private int NaturalSelection_total = 400;
	public void SetNaturalSelectionValue(int value)
	{
		NaturalSelection_current = value;
	}

	public void AddNaturalSelectionValue(int value)
	{
		NaturalSelection_current = NaturalSelection_current + value;
	}

	public const string Chameleon = "ACHIEVEMENT_ID_CHAMELEON";
	private int Chameleon_current = 0;
	/// <summary>
	/// Forty-five counts per step when scaled.
	/// </summary>
	private int Chameleon_total = 4500;
	public void SetChameleonValue(int value)
	{
		Chameleon_current = value;
	}

	public void AddChameleonValue(int value)
	{
		Chameleon_current = Chameleon_current + value;
	}

	public const string DarwinFan = "ACHIEVEMENT_ID_DARWIN_FAN";
	private int DarwinFan_current = 0;
	/// <summary>
	/// Ninety-five counts per step when scaled.
	/// </summary>
	private int DarwinFan_total = 9500;
	public void SetDarwinFanValue(int value)
	{
		DarwinFan_current = value;
	}

	public void AddDarwinFanValue(int value)
	{
		DarwinFan_current = DarwinFan_current + value;
	}

	public const string Restless = "ACHIEVEMENT_ID_RESTLESS";
	private int Restless_current = 0;
	/// <summary>
	/// Fifteen counts per step when scaled.
	/// </summary>
	private int Restless_total = 1500;
	public void SetRestlessValue(int value)
	{
		Restless_current = value;
	}

	public void AddRestlessValue(int value)
	{
		Restless_current = Restless_current + value;
	}

	public const string CrazySprings = "ACHIEVEMENT_ID_CRAZY_SPRINGS";
	private int CrazySprings_current = 0;
	/// <summary>
	/// Two hundred counts per step when scaled.
	/// </summary>
	private int CrazySprings_total = 20000;
	public void SetCrazySpringsValue(int value)
	{
		CrazySprings_current = value;
	}

	public void AddCrazySpringsValue(int value)
	{
		CrazySprings_current = CrazySprings_current + value;
	}

	public const string Kangaroo = "ACHIEVEMENT_ID_KANGAROO";
	private int Kangaroo_current = 0;
	/// <summary>
	/// Four hundred counts per step, the largest divisor here. The product count*100 stays well
	/// inside int range up to this total.
	/// </summary>
	private int Kangaroo_total = 40000;
	public void SetKangarooValue(int value)
	{
		Kangaroo_current = value;
	}

	public void AddKangarooValue(int value)
	{
		Kangaroo_current = Kangaroo_current + value;
	}

	public const string Lazy = "ACHIEVEMENT_ID_LAZY";
	private int Lazy_current = 0;
	/// <summary>
	/// Each count is worth ten steps.
	/// </summary>
	private int Lazy_total = 10;
	public void SetLazyValue(int value)
	{
		Lazy_current = value;
	}

	public void AddLazyValue(int value)
	{
		Lazy_current = Lazy_current + value;
	}

	public const string Cheater = "ACHIEVEMENT_ID_CHEATER";
	private int Cheater_current = 0;
	/// <summary>
	/// Each count is worth two steps.
	/// </summary>
	private int Cheater_total = 50;
	public void SetCheaterValue(int value)
	{
		Cheater_current = value;
	}

	public void AddCheaterValue(int value)
	{
		Cheater_current = Cheater_current + value;
	}

	public const string World1 = "ACHIEVEMENT_ID_WORLD_1";
	private int World1_current = 0;
	/// <summary>
	/// Each count is worth about 16.7 steps, truncated on report, so only the sixth count reaches
	/// 100.
	/// </summary>
	private int World1_total = 6;
	public void SetWorld1Value(int value)
	{
		World1_current = value;
	}

	public void AddWorld1Value(int value)
	{
		World1_current = World1_current + value;
	}

	public const string World1Pro = "ACHIEVEMENT_ID_WORLD_1_PRO";
	private int World1Pro_current = 0;
	/// <summary>
	/// The Pro world counters use twice the plain total, so each count is worth about 8.3 steps.
	/// </summary>
	private int World1Pro_total = 12;
	public void SetWorld1ProValue(int value)
	{
		World1Pro_current = value;
	}

	public void AddWorld1ProValue(int value)
	{
		World1Pro_current = World1Pro_current + value;
	}

	public const string World2 = "ACHIEVEMENT_ID_WORLD_2";
	private int World2_current = 0;
	/// <summary>
	/// The same total as World1, so the scaling examples for World1 apply unchanged.
	/// </summary>
	private int World2_total = 6;
	public void SetWorld2Value(int value)
	{
		World2_current = value;
	}

	public void AddWorld2Value(int value)
	{
		World2_current = World2_current + value;
	}

	public const string World2Pro = "ACHIEVEMENT_ID_WORLD_2_PRO";
	private int World2Pro_current = 0;
	/// <summary>
	/// The same total as World1Pro.
	/// </summary>
	private int World2Pro_total = 12;
	public void SetWorld2ProValue(int value)
	{
		World2Pro_current = value;
	}

	public void AddWorld2ProValue(int value)
	{
		World2Pro_current = World2Pro_current + value;
	}

	public const string World3 = "ACHIEVEMENT_ID_WORLD_3";
	private int World3_current = 0;
	/// <summary>
	/// The same total as World1.
	/// </summary>
	private int World3_total = 6;
	public void SetWorld3Value(int value)
	{
		World3_current = value;
	}

	public void AddWorld3Value(int value)
	{
		World3_current = World3_current + value;
	}

	public const string World3Pro = "ACHIEVEMENT_ID_WORLD_3_PRO";
	private int World3Pro_current = 0;
	/// <summary>
	/// The same total as World1Pro.
	/// </summary>
	private int World3Pro_total = 12;
	public void SetWorld3ProValue(int value)
	{
		World3Pro_current = value;
	}

	public void AddWorld3ProValue(int value)
	{
		World3Pro_current = World3Pro_current + value;
	}

	public const string Newbie = "ACHIEVEMENT_ID_NEWBIE";
	/// <summary>
	/// Flag restored from saveData.Newbie. Once true and reported, setting it false changes only
	/// local and saved state.
	/// </summary>
	private bool Newbie_current = false;
	/// <summary>
	/// Stores the flag without reporting it. A later CheckNewbie sends it if it is still true.
	/// </summary>
	public void SetNewbieValue(bool value)
	{
		Newbie_current = value;
	}

	/// <summary>
	/// Stores the flag, then checks it in one call. Passing false still runs the check, which finds
	/// the flag false and sends nothing.
	/// </summary>
	public void SetAndCheckNewbieValue(bool value)
	{
		Newbie_current = value;
		CheckNewbie();
	}

	public const string Heaven = "ACHIEVEMENT_ID_HEAVEN";
	private bool Heaven_current = false;
	public void SetHeavenValue(bool value)
	{
		Heaven_current = value;
	}

	/// <summary>
	/// As with Newbie, the report happens only when the user is signed in at the moment of this
	/// call.
	/// </summary>
	public void SetAndCheckHeavenValue(bool value)
	{
		Heaven_current = value;
		CheckHeaven();
	}

	public const string Earth = "ACHIEVEMENT_ID_EARTH";
	private bool Earth_current = false;
	public void SetEarthValue(bool value)
	{
		Earth_current = value;
	}

	public void SetAndCheckEarthValue(bool value)
	{
		Earth_current = value;
		CheckEarth();
	}

	public const string Limbo = "ACHIEVEMENT_ID_LIMBO";
	private bool Limbo_current = false;
	public void SetLimboValue(bool value)
	{
		Limbo_current = value;
	}

	public void SetAndCheckLimboValue(bool value)
	{
		Limbo_current = value;
		CheckLimbo();
	}

	public const string Purgatory = "ACHIEVEMENT_ID_PURGATORY";
	private bool Purgatory_current = false;
	public void SetPurgatoryValue(bool value)
	{
		Purgatory_current = value;
	}

	public void SetAndCheckPurgatoryValue(bool value)
	{
		Purgatory_current = value;
		CheckPurgatory();
	}

	public const string Inferno = "ACHIEVEMENT_ID_INFERNO";
	private bool Inferno_current = false;
	public void SetInfernoValue(bool value)
	{
		Inferno_current = value;
	}

	public void SetAndCheckInfernoValue(bool value)
	{
		Inferno_current = value;
		CheckInferno();
	}

	public const string Abyss = "ACHIEVEMENT_ID_ABYSS";
	private bool Abyss_current = false;
	public void SetAbyssValue(bool value)
	{
		Abyss_current = value;
	}

	/// <summary>
	/// The check runs right after the store, so the coroutine sees the new value within the same
	/// frame.
	/// </summary>
	public void SetAndCheckAbyssValue(bool value)
	{
		Abyss_current = value;
		CheckAbyss();
	}

	public const string HeavenPro = "ACHIEVEMENT_ID_HEAVEN_PRO";
	private bool HeavenPro_current = false;
	public void SetHeavenProValue(bool value)
	{
		HeavenPro_current = value;
	}

	/// <summary>
	/// The Pro flags are set and checked apart from their plain counterparts, so unlocking one does
	/// not unlock the other.
	/// </summary>
	public void SetAndCheckHeavenProValue(bool value)
	{
		HeavenPro_current = value;
		CheckHeavenPro();
	}

	public const string EarthPro = "ACHIEVEMENT_ID_EARTH_PRO";
	private bool EarthPro_current = false;
	public void SetEarthProValue(bool value)
	{
		EarthPro_current = value;
	}

	public void SetAndCheckEarthProValue(bool value)
	{
		EarthPro_current = value;
		CheckEarthPro();
	}

	public const string LimboPro = "ACHIEVEMENT_ID_LIMBO_PRO";
	private bool LimboPro_current = false;
	public void SetLimboProValue(bool value)
	{
		LimboPro_current = value;
	}

	public void SetAndCheckLimboProValue(bool value)
	{
		LimboPro_current = value;
		CheckLimboPro();
	}

	public const string PurgatoryPro = "ACHIEVEMENT_ID_PURGATORY_PRO";
	private bool PurgatoryPro_current = false;
	public void SetPurgatoryProValue(bool value)
	{
		PurgatoryPro_current = value;
	}

	public void SetAndCheckPurgatoryProValue(bool value)
	{
		PurgatoryPro_current = value;
		CheckPurgatoryPro();
	}

	public const string InfernoPro = "ACHIEVEMENT_ID_INFERNO_PRO";
	private bool InfernoPro_current = false;
	public void SetInfernoProValue(bool value)
	{
		InfernoPro_current = value;
	}

	public void SetAndCheckInfernoProValue(bool value)
	{
		InfernoPro_current = value;
		CheckInfernoPro();
	}

	public const string AbyssPro = "ACHIEVEMENT_ID_ABYSS_PRO";
	private bool AbyssPro_current = false;
	public void SetAbyssProValue(bool value)
	{
		AbyssPro_current = value;
	}

	public void SetAndCheckAbyssProValue(bool value)
	{
		AbyssPro_current = value;
		CheckAbyssPro();
	}

	public const string HyperSwitch = "ACHIEVEMENT_ID_HYPER_SWITCH";
	private bool HyperSwitch_current = false;
	public void SetHyperSwitchValue(bool value)
	{
		HyperSwitch_current = value;
	}

	/// <summary>
	/// A true value stored while signed out is kept in saves and reported by any later
	/// CheckHyperSwitch.
	/// </summary>
	public void SetAndCheckHyperSwitchValue(bool value)
	{
		HyperSwitch_current = value;
		CheckHyperSwitch();
	}

	public const string HyperSwitchPro = "ACHIEVEMENT_ID_HYPER_SWITCH_PRO";
	private bool HyperSwitchPro_current = false;
	public void SetHyperSwitchProValue(bool value)
	{
		HyperSwitchPro_current = value;
	}

	public void SetAndCheckHyperSwitchProValue(bool value)
	{
		HyperSwitchPro_current = value;
		CheckHyperSwitchPro();
	}

	public const string Hamlet = "ACHIEVEMENT_ID_HAMLET";
	private bool Hamlet_current = false;
	public void SetHamletValue(bool value)
	{
		Hamlet_current = value;
	}

	/// <summary>
	/// The town-size flags follow the same store-then-check sequence as the area flags.
	/// </summary>
	public void SetAndCheckHamletValue(bool value)
	{
		Hamlet_current = value;
		CheckHamlet();
	}

	public const string Village = "ACHIEVEMENT_ID_VILLAGE";
	private bool Village_current = false;
	public void SetVillageValue(bool value)
	{
		Village_current = value;
	}

	public void SetAndCheckVillageValue(bool value)
	{
		Village_current = value;
		CheckVillage();
	}

	public const string Town = "ACHIEVEMENT_ID_TOWN";
	private bool Town_current = false;
	public void SetTownValue(bool value)
	{
		Town_current = value;
	}

	public void SetAndCheckTownValue(bool value)
	{
		Town_current = value;
		CheckTown();
	}

	public const string City = "ACHIEVEMENT_ID_CITY";
	private bool City_current = false;
	public void SetCityValue(bool value)
	{
		City_current = value;
	}

	public void SetAndCheckCityValue(bool value)
	{
		City_current = value;
		CheckCity();
	}

	public const string Metropolis = "ACHIEVEMENT_ID_METROPOLIS";
	private bool Metropolis_current = false;
	public void SetMetropolisValue(bool value)
	{
		Metropolis_current = value;
	}

	public void SetAndCheckMetropolisValue(bool value)
	{
		Metropolis_current = value;
		CheckMetropolis();
	}

	public const string Megalopolis = "ACHIEVEMENT_ID_MEGALOPOLIS";
	private bool Megalopolis_current = false;
	public void SetMegalopolisValue(bool value)
	{
		Megalopolis_current = value;
	}

	/// <summary>
	/// Passing true after the achievement is unlocked only updates the local flag. The coroutine
	/// skips unlocked achievements.
	/// </summary>
	public void SetAndCheckMegalopolisValue(bool value)
	{
		Megalopolis_current = value;
		CheckMegalopolis();
	}

	public const string HamletPro = "ACHIEVEMENT_ID_HAMLET_PRO";
	private bool HamletPro_current = false;
	public void SetHamletProValue(bool value)
	{
		HamletPro_current = value;
	}

	public void SetAndCheckHamletProValue(bool value)
	{
		HamletPro_current = value;
		CheckHamletPro();
	}

	public const string VillagePro = "ACHIEVEMENT_ID_VILLAGE_PRO";
	private bool VillagePro_current = false;
	public void SetVillageProValue(bool value)
	{
		VillagePro_current = value;
	}

	public void SetAndCheckVillageProValue(bool value)
	{
		VillagePro_current = value;
		CheckVillagePro();
	}

	public const string TownPro = "ACHIEVEMENT_ID_TOWN_PRO";
	private bool TownPro_current = false;
	public void SetTownProValue(bool value)
	{
		TownPro_current = value;
	}

	public void SetAndCheckTownProValue(bool value)
	{
		TownPro_current = value;
		CheckTownPro();
	}

	public const string CityPro = "ACHIEVEMENT_ID_CITY_PRO";
	private bool CityPro_current = false;
	public void SetCityProValue(bool value)
	{
		CityPro_current = value;
	}

	public void SetAndCheckCityProValue(bool value)
	{
		CityPro_current = value;
		CheckCityPro();
	}

	public const string MetropolisPro = "ACHIEVEMENT_ID_METROPOLIS_PRO";
	private bool MetropolisPro_current = false;
	public void SetMetropolisProValue(bool value)
	{
		MetropolisPro_current = value;
	}

	public void SetAndCheckMetropolisProValue(bool value)
	{
		MetropolisPro_current = value;
		CheckMetropolisPro();
	}

	public const string MegalopolisPro = "ACHIEVEMENT_ID_MEGALOPOLIS_PRO";
	private bool MegalopolisPro_current = false;
	public void SetMegalopolisProValue(bool value)
	{
		MegalopolisPro_current = value;
	}

	/// <summary>
	/// The last setter. Like every SetAndCheck method, it runs the check even when the stored value
	/// did not change.
	/// </summary>
	public void SetAndCheckMegalopolisProValue(bool value)
	{
		MegalopolisPro_current = value;
		CheckMegalopolisPro();
	}
}
