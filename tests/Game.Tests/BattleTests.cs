/*
 * Battle screens are driven through whole matches built from hand-written data. The constructor
 * points the loaders at a local server that answers 404 unless a test says otherwise, and fills
 * the string, skill, logo and player tables the screens read. The Data helpers write match data as
 * nested Json arrays of steps and commands. Make builds a screen component the way its prefab
 * would: it fills public fields with new child objects, then calls each component's Awake by
 * reflection. Each test loads a match into Datas.BattleDatas, steps frames until a result shows,
 * and checks texts and active flags. Dispose resets the static routine settings and destroys every
 * root object, so one test does not affect the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Battle.Datas;
using Battle.Enums;
using Common.Data;
using Common.Settings;
using Cyrevio.UI;
using Engine.Datas;
using Engine.Loader;
using Engine.Net;
using Engine.Stage;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Common.Data.BattleDatas;

namespace Game.Tests
{
	/// <summary>
	/// The battle screen plays a match from the battle data as the server sends it, and the result
	/// screens show its score and records. The screen's parts are built as its prefab holds them.
	/// </summary>
	public class BattleTests : IDisposable
	{
		/// <summary>
		/// Side numbers written into skill and status commands; the start-skill test expects side
		/// 2's skill on the away panel.
		/// </summary>
		private const int HOME = 1;
		private const int AWAY = 2;
		/// <summary>
		/// A skill id used as the StringSkill row key and in skill commands, so a skill command
		/// shows the name Power Swing.
		/// </summary>
		private const int POWER_SWING = 501;

		/// <summary>
		/// How many items the prefab's arrays hold, by field name; any other array holds one.
		/// </summary>
		private static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
		{
			{ "Fielders", 10 }, { "Runners", 5 }, { "TxScores", 12 }, { "TxRHE", 3 }, { "Skills", 4 },
			{ "Values", 4 }, { "UpEffects", 4 }, { "DownEffects", 4 }, { "Nums", 3 }, { "Fireworks", 2 },
			{ "TxColumns", 10 }, { "Players", 9 },
		};

		/// <summary>
		/// Serves the loaders and, in the reduced-panel test, the gateway; tests swap its Answer,
		/// and its Hits record every request it got.
		/// </summary>
		private readonly LocalServer _server = new LocalServer();
		/// <summary>
		/// Root objects only; children made under them are destroyed with them in Dispose.
		/// </summary>
		private readonly List<GameObject> _built = new List<GameObject>();

		/// <summary>
		/// xUnit makes a new instance for each test, so this setup runs again before every test.
		/// </summary>
		public BattleTests()
		{
			// With no test answer installed, every request gets a 404 with an empty body.
			_server.Answer = hit => LocalServer.Reply(404, "");
			// The loader is pointed at the local server's patch/ path, with IsLocation off.
			LoaderManager.IsLocation = false;
			LoaderManager.Initialize(_server.Url + "patch/");
			// The managers and settings tables are initialized before the SetData calls below fill
			// them.
			DatasManager.Initialize();
			SBSettings.ExInitialize();
			Datas.ExInitialize();
			// The screens fill the {n} places in these messages. For example, row 172 '{1}: {3} to
			// {2}' becomes 'A1: ground single to LF', with 107 giving the result name and 147 the
			// position.
			SBSettings.String.SetData(Rows(
				"'182':{'id':182,'msg':'{1} {2}'},'318':{'id':318,'msg':'top'},'319':{'id':319,'msg':'bottom'},"
				+ "'172':{'id':172,'msg':'{1}: {3} to {2}'},'184':{'id':184,'msg':'{1} reaches on an error by {2}'},"
				+ "'175':{'id':175,'msg':'{1} strikes out against {2}'},'176':{'id':176,'msg':'{1} walks against {2}'},"
				+ "'178':{'id':178,'msg':'Wild pitch by {1}'},'179':{'id':179,'msg':'{1} steals a base'},"
				+ "'180':{'id':180,'msg':'{1} is caught stealing'},'181':{'id':181,'msg':'{1} {2} uses {3}'},"
				+ "'183':{'id':183,'msg':'{1} scores'},'185':{'id':185,'msg':'Now pitching: {1}'},"
				+ "'186':{'id':186,'msg':'{1} is picked off'},"
				+ "'140':{'id':140,'msg':'1B'},'141':{'id':141,'msg':'2B'},'142':{'id':142,'msg':'SS'},'143':{'id':143,'msg':'3B'},"
				+ "'144':{'id':144,'msg':'C'},'145':{'id':145,'msg':'RF'},'146':{'id':146,'msg':'CF'},'147':{'id':147,'msg':'LF'},"
				+ "'148':{'id':148,'msg':'P'},'153':{'id':153,'msg':'Runner on first'},'156':{'id':156,'msg':'Batter'},"
				+ "'106':{'id':106,'msg':'line single'},'107':{'id':107,'msg':'ground single'},'112':{'id':112,'msg':'home run'},"
				+ "'113':{'id':113,'msg':'error'},'114':{'id':114,'msg':'walk'},'116':{'id':116,'msg':'strikeout'},"
				+ "'120':{'id':120,'msg':'ground out'},'123':{'id':123,'msg':'wild pitch'},'125':{'id':125,'msg':'fly out'},"
				+ "'130':{'id':130,'msg':'triple play'},'133':{'id':133,'msg':'stolen base'},'134':{'id':134,'msg':'caught stealing'}"));
			// Only the name and story2 columns are given, which is enough for the skill line and
			// the buff and debuff texts.
			SBSettings.StringSkill.SetData(Rows("'" + POWER_SWING + "':{'id':" + POWER_SWING + ",'name':'Power Swing','story2':'Hits harder'}"));
			SBSettings.Logo.SetData(Rows("'1':{'id':1,'url':'logo/1.png'},'2':{'id':2,'url':'logo/2.png'}"));
			List<string> players = new List<string>();
			List<string> names = new List<string>();
			// Cards 101 to 109 are A1 to A9 (the Tigers), 201 to 209 are H1 to H9 (the Lions), and
			// 110 to 112 and 210 to 211 are the pitchers.
			AddPlayers(players, names, 101, "A", 9);
			AddPlayers(players, names, 201, "H", 9);
			AddPlayer(players, names, 110, "AP");
			AddPlayer(players, names, 111, "AP2");
			AddPlayer(players, names, 112, "AP3");
			AddPlayer(players, names, 210, "HP1");
			AddPlayer(players, names, 211, "HP2");
			// Each list is joined into a single object keyed by card id.
			SBSettings.Players.SetData(Rows(string.Join(",", players)));
			SBSettings.StringPlayers.SetData(Rows(string.Join(",", names)));
		}

		/// <summary>
		/// The pause flag and speed of the animator routines are static, so they are put back to 1
		/// and unpaused here, or the pause test would slow every later match.
		/// </summary>
		public void Dispose()
		{
			BattleAnimatorTriggerRoutine.StopAll();
			BattleAnimatorTriggerRoutine.PauseAll = false;
			BattleAnimatorTriggerRoutine.SpeedMultiple = 1f;
			// Only roots are listed; their children are destroyed along with them.
			foreach (GameObject go in _built)
			{
				UnityEngine.Object.DestroyImmediate(go);
			}
			FrameLoop.Step();
			_server.Dispose();
		}

		#region Data

		/// <summary>
		/// A table's rows keyed by id, from JSON written with single quotes.
		/// </summary>
		private static Json Rows(string rows)
		{
			// Every single quote becomes a double quote, so text written here cannot hold an
			// apostrophe of its own. For example, "'1':{'id':1}" parses as {"1":{"id":1}}.
			return Json.Parse(("{" + rows + "}").Replace('\'', '"'));
		}

		/// <summary>
		/// Every card is worth 100 (10 + 20 + 30 + 40) and has 3 stars.
		/// </summary>
		private static void AddPlayer(List<string> players, List<string> names, int card, string name)
		{
			// The row's name is the card id, the same key under which StringPlayers holds the
			// shown name (such as A1). The four values of 10, 20, 30 and 40 make the total of 100
			// that the start-skill test checks against.
			players.Add("'" + card + "':{'id':" + card + ",'name':" + card + ",'type':1,'camp':1,'quality':1,'pic_ver':1,'star':3,'contact':10,'power':20,'agility':30,'mental':40,'contact_ratio':1,'power_ratio':1,'agility_ratio':1,'mental_ratio':1,'pic_index':'" + card + "','release':1}");
			names.Add("'" + card + "':{'id':" + card + ",'msg':'" + name + "'}");
		}

		private static void AddPlayers(List<string> players, List<string> names, int first, string prefix, int count)
		{
			// Card first + i is named prefix + (i + 1); for example, 201, "H" and 9 give 201 H1
			// through 209 H9.
			for (int i = 0; i < count; i++)
			{
				AddPlayer(players, names, first + i, prefix + (i + 1));
			}
		}

		private static Json A(params object[] items)
		{
			// The object[] becomes a Json array of the items through Json's conversion, which lets
			// the match data be nested as literals.
			return items;
		}

		/// <summary>
		/// A line-up member as the match data holds it: [_, [player id, card record]], the record's
		/// element 10 being the fielding position (from 1).
		/// </summary>
		private static Json Member(int card, int field)
		{
			// For example, Member(101, 9) gives [0, ["p101", [101, 0, …, 9, 0, 1, 0]]], with the 9
			// at index 10.
			return A(0, A("p" + card, A(card, 0, 0, 0, 0, 0, 0, 0, 0, 0, field, 0, 1, 0)));
		}

		/// <summary>
		/// A side: its team row, its pitchers and its batting order; the batter at order k fields at
		/// position 10 - k, so the ninth batter plays first base.
		/// </summary>
		private static Json Team(string id, string name, int logo, int captain, int firstHitter, params int[] pitchers)
		{
			Json hitters = new Json { IsArray = true };
			for (int k = 1; k <= 9; k++)
			{
				// With first hitter 101, A1 fields at position 9 and A9 at position 1. The match
				// test finds A9 in Fielders[0] and A2 in Fielders[7].
				hitters.AddItem(Member(firstHitter + k - 1, 10 - k));
			}
			Json pitcherList = new Json { IsArray = true };
			foreach (int card in pitchers)
			{
				// Pitchers carry position 0. The match test expects the first one listed (HP1 for
				// the Lions) to start.
				pitcherList.AddItem(Member(card, 0));
			}
			// Shape: [_, [_, [id, name, logo, captain]], [_, pitchers], [_, hitters]].
			return A(0, A(0, A(id, name, logo, captain)), A(0, pitcherList), A(0, hitters));
		}

		/// <summary>
		/// The final score: [result (1 home won, 2 away won), [home, captain], [away, captain], home and
		/// away runs by inning, home and away R H E, winning, losing and saving pitcher, the sides'
		/// pitchers, away and home home-run hitters].
		/// </summary>
		private static Json FinalScore()
		{
			// Away Tigers win 2 to 1. The home row [0, 1, …] scores in the second and the away row
			// [2, 0, …] in the first. Each row has 9 innings and three blank cells, so result cell
			// 11 is blank. AP (110) wins, HP1 (210) loses, there is no save (0), and A2 (102)
			// homers for the away side.
			return A(2, A("Lions", 201), A("Tigers", 101),
				A(0, 1, 0, 0, 0, 0, 0, 0, 0, "", "", ""), A(2, 0, 0, 0, 0, 0, 0, 0, 0, "", "", ""),
				A(1, 1, 0), A(2, 2, 0), 110, 210, 0, A(110), A(210, 211), A(102), A());
		}

		/// <summary>
		/// A match as BattleDatas reads it: [header (teams, score, records), summary {h, i}, start
		/// skills (10), start values (11), _, steps].
		/// </summary>
		private static Json Game(Json startSkills, Json startValues, params Json[] steps)
		{
			// The Lions (t1) are the home side, with HP1 and HP2; the Tigers (t2) are away, with
			// AP alone.
			Json header = A(0, A(0, Team("t1", "Lions", 1, 201, 201, 210, 211), Team("t2", "Tigers", 2, 101, 101, 110)),
				A(0, FinalScore()), A());
			// "h" is the match id that request 12 sends. Each row of "i" is [name, captain, runs]:
			// the Lions score 1 and the Tigers 2, and the tie test sets both runs to 3.
			Json summary = Json.Parse("{\"h\":\"h42\",\"i\":[[\"Lions\",201,1],[\"Tigers\",101,2]]}");
			// A null skill or value list becomes an empty array, and the steps sit at index 5.
			return A(header, summary, startSkills ?? A(), startValues ?? A(), A(), A((object[])steps));
		}

		private static Json Step(CmdState state, params object[] commands)
		{
			// A step is its state code followed by its commands; CHANGE_PITCHER takes a bare
			// number in place of a play.
			List<object> items = new List<object> { (int)state };
			items.AddRange(commands);
			return A(items.ToArray());
		}

		private static Json Play(params Json[] commands)
		{
			return A((object[])commands);
		}

		private static Json Hit(Cmd2Main direction, Cmd2Sub result)
		{
			// Each command starts with its type code: 2 for the hit, 3 for the throw, 4 for a run
			// and 8 for the added totals.
			return A(2, (int)direction, (int)result);
		}

		private static Json Throw(params FielderPos[] way)
		{
			List<object> items = new List<object> { 3 };
			foreach (FielderPos pos in way)
			{
				items.Add((int)pos);
			}
			return A(items.ToArray());
		}

		private static Json Run(RunnerPos from, RunnerPos to, int isOut = 0, int scores = 0, int leavesBase = 0)
		{
			// A strikeout or a batter out is written as a run from HITTER to HITTER with isOut 1.
			// A steal sets leavesBase.
			return A(4, (int)from, (int)to, isOut, scores, leavesBase);
		}

		private static Json Adds(int runs, int hits, int errors, int outs)
		{
			// These are added to the batting side's totals: runs, hits, errors, then outs.
			return A(8, runs, hits, errors, outs);
		}

		private static Json Skill(int team, Cmd9_13 pos, int number, int skill)
		{
			// The number picks a player within the position group; number 4 among the away
			// fielders makes the match test's line "Batter A4 uses Power Swing".
			return A((int)CmdType.INGAME_SKILL, A(team, (int)pos, number, skill));
		}

		private static Json Stats(int team, Cmd9_13 pos, int number, params int[] values)
		{
			// Values must hold at least four items, and only the first four are written, one for
			// each of the four value panels.
			return A(team, (int)pos, number, values[0], values[1], values[2], values[3]);
		}

		#endregion

		#region Screen

		/// <summary>
		/// Builds a component on its own object as its prefab holds it: every public field for an
		/// object of the screen is filled (arrays as long as Lengths says, serializable groups field by
		/// field), a field for the screen being built gets that screen, and each object has a
		/// RectTransform and an Animator. The object then wakes with its fields set.
		/// </summary>
		private T Make<T>(string name, bool active = true) where T : Component
		{
			GameObject go = NewObject(name, null);
			_built.Add(go);
			// A top-level screen is its own root, so any field typed as that screen points back to
			// it.
			return (T)Make(typeof(T), go, null, active);
		}

		private static GameObject NewObject(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			// Adding a RectTransform replaces the new object's plain Transform, as UI objects
			// have.
			go.AddComponent<RectTransform>();
			go.AddComponent<Animator>();
			// With worldPositionStays false, the child keeps its local values; a null parent
			// leaves the object at the scene root.
			go.transform.SetParent(parent, false);
			return go;
		}

		private static Component Make(Type type, GameObject go, Component root, bool active)
		{
			// Unity does not wake components on an inactive object, so the fields are filled while
			// it is inactive and Awake is called by hand below.
			go.SetActive(false);
			if (type == typeof(BattleBallAC))
			{
				NewObject("Trail", go.transform).AddComponent<PigeonCoopToolkit.Effects.Trails.Trail>();
			}
			// A component already on the object is used rather than added a second time.
			Component component = go.GetComponent(type) ?? go.AddComponent(type);
			// The first component in a chain becomes the root passed down to every nested field.
			root = root ?? component;
			foreach (MonoBehaviour part in go.GetComponents<MonoBehaviour>())
			{
				// Only the game's own components are filled; Unity parts such as Text and Animator
				// keep their defaults.
				if (part.GetType().Assembly == typeof(BattleGameController).Assembly)
				{
					Fill(part, go.transform, root);
				}
			}
			foreach (MonoBehaviour part in go.GetComponents<MonoBehaviour>())
			{
				// Walks from the concrete type up to MonoBehaviour and calls only the nearest
				// declared Awake. The break stops a base Awake from also being called, unless the
				// nearer Awake calls it itself.
				for (Type t = part.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					MethodInfo awake = t.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (awake != null)
					{
						awake.Invoke(part, null);
						break;
					}
				}
			}
			// The object takes its requested active state only after every field is set and Awake
			// has run.
			go.SetActive(active);
			return component;
		}

		private static void Fill(object target, Transform parent, Component root)
		{
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Only null fields are built, so values set during construction stay. Value-type
				// fields box to a non-null default, so they are never built.
				if (field.GetValue(target) == null)
				{
					object value = Build(field.FieldType, field.Name, parent, root);
					if (value != null)
					{
						field.SetValue(target, value);
					}
				}
			}
		}

		private static object Build(Type type, string name, Transform parent, Component root)
		{
			if (type.IsArray)
			{
				int length;
				// For example, TxScores gets 12 cells (the result test reads cell 11), and an
				// array not listed in Lengths gets one. Elements are named after the field plus
				// their index, such as TxScores0.
				if (!Lengths.TryGetValue(name, out length))
				{
					length = 1;
				}
				Array items = Array.CreateInstance(type.GetElementType(), length);
				for (int i = 0; i < length; i++)
				{
					items.SetValue(Build(type.GetElementType(), name + i, parent, root), i);
				}
				return items;
			}
			// This check comes before any new component is made, so a part's field typed as the
			// screen gets the screen itself. Building another screen there would build all its
			// parts again.
			if (type.IsInstanceOfType(root))
			{
				return root;
			}
			if (type == typeof(GameObject))
			{
				return NewObject(name, parent);
			}
			// Any Transform field, including RectTransform, gets the transform of a new child.
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return NewObject(name, parent).transform;
			}
			// Stage types are skipped. Unless the root is a stage, such a field is left null.
			if (typeof(Component).IsAssignableFrom(type) && !typeof(BaseStage).IsAssignableFrom(type))
			{
				return Make(type, NewObject(name, parent), root, true);
			}
			// Serializable groups from the game's assembly, such as the record's rows, are made
			// and filled with the same parent and root, so their objects sit under the owner.
			if (type.IsClass && type != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(type)
				&& type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(BattleGameController).Assembly)
			{
				object group = Activator.CreateInstance(type);
				Fill(group, parent, root);
				return group;
			}
			// Any other type, such as a string field, is left null.
			return null;
		}

		/// <summary>
		/// The battle screen, with the fly tip prefab that TipManager loads for it.
		/// </summary>
		private BattleGameController MakeBattleScreen()
		{
			// Kept inactive, like a prefab, while registered under the path TipManager loads its
			// fly tip from.
			GameObject tip = new GameObject("TipBattle");
			tip.AddComponent<RectTransform>();
			tip.SetActive(false);
			FlyTip flyTip = tip.AddComponent<FlyTip>();
			flyTip.TxTip = NewObject("Text", tip.transform).AddComponent<Text>();
			_built.Add(tip);
			Resources.Place("Tip/TipBattle", tip);
			return Make<BattleGameController>("BattleGameController");
		}

		private static string[] Lines(BattleGameController screen)
		{
			string text = screen.Broadcaster.GetComponent<ScrollTextAreaController>().TextArea.text;
			// An empty area gives no lines rather than a single empty one.
			return string.IsNullOrEmpty(text) ? new string[0] : text.Split('\n');
		}

		private static void Drain(IEnumerator routine)
		{
			// Runs the routine through in one go, ignoring what it yields. Waits therefore take no
			// frames, and a nested routine it yields is not run.
			while (routine.MoveNext())
			{
			}
		}

		private static string[] Texts(IEnumerable<Text> texts)
		{
			List<string> all = new List<string>();
			foreach (Text text in texts)
			{
				all.Add(text.text);
			}
			return all.ToArray();
		}

		private static bool[] Shown(params GameObject[] objects)
		{
			// activeSelf reads each object's own flag, whatever its parents are.
			return Array.ConvertAll(objects, o => o.activeSelf);
		}

		#endregion

		[Fact]
		public void AMatchPlaysTheServersStepsOnTheFieldKeepingTheScoreAndCallingEachPlay()
		{
			// Top of the first: A1 singles, A2 homers and both score (2 runs, 1 hit), HP2
			// relieves, then three outs with A4's skill before his out. NEXT turns to the bottom:
			// H1 walks, steals second, and scores on H2's single. This makes away R H E 2 2 0 and
			// home 1 1 0.
			Datas.BattleDatas.SetData(Game(null, null,
				Step(CmdState.PA, Play(Hit(Cmd2Main.LF, Cmd2Sub.GROUND_1B), Throw(FielderPos.LEFT_FIELDER, FielderPos.BASE_2),
					Run(RunnerPos.HITTER, RunnerPos.BASE_1_RUNNER), Adds(0, 1, 0, 0))),
				Step(CmdState.PA, Play(Hit(Cmd2Main.CF, Cmd2Sub.HOMERUN), Run(RunnerPos.BASE_1_RUNNER, RunnerPos.BASE, scores: 1),
					Run(RunnerPos.HITTER, RunnerPos.BASE, scores: 1), Adds(2, 1, 0, 0))),
				Step(CmdState.CHANGE_PITCHER, 2),
				Step(CmdState.PA, Play(Hit(Cmd2Main.IGNORE, Cmd2Sub.SO), Run(RunnerPos.HITTER, RunnerPos.HITTER, isOut: 1), Adds(0, 0, 0, 1))),
				Step(CmdState.PA, Skill(AWAY, Cmd9_13.FIELDER, 4, POWER_SWING),
					Play(Hit(Cmd2Main.SS, Cmd2Sub.INFIELD_GROUND_KILL), Throw(FielderPos.SHORTSTOP, FielderPos.BASE_1),
					Run(RunnerPos.HITTER, RunnerPos.HITTER, isOut: 1), Adds(0, 0, 0, 1))),
				Step(CmdState.PA, Play(Hit(Cmd2Main.RF, Cmd2Sub.OUTFIELDER_FLY_KILL), Run(RunnerPos.HITTER, RunnerPos.HITTER, isOut: 1), Adds(0, 0, 0, 1))),
				Step(CmdState.NEXT),
				Step(CmdState.PA, Play(Hit(Cmd2Main.IGNORE, Cmd2Sub.BB), Run(RunnerPos.HITTER, RunnerPos.BASE_1_RUNNER), Adds(0, 0, 0, 0))),
				Step(CmdState.NOPA, Play(Hit(Cmd2Main.IGNORE, Cmd2Sub.STOLE_SUCCESS), Throw(FielderPos.CATCHER, FielderPos.BASE_2),
					Run(RunnerPos.BASE_1_RUNNER, RunnerPos.BASE_2_RUNNER, leavesBase: 1), Adds(0, 0, 0, 0))),
				Step(CmdState.PA, Play(Hit(Cmd2Main.RF, Cmd2Sub.LINE_1B), Throw(FielderPos.RIGHT_FIELDER, FielderPos.CATCHER),
					Run(RunnerPos.BASE_2_RUNNER, RunnerPos.BASE, scores: 1), Run(RunnerPos.HITTER, RunnerPos.BASE_1_RUNNER), Adds(1, 1, 0, 0))),
				Step(CmdState.GAMEOVER)));
			BattleGameController screen = MakeBattleScreen();

			screen.StartBattle();

			// The GAMEOVER step ends the match, and the result screen showing is the sign that
			// every step has played.
			Assert.True(FrameLoop.RunUntil(() => screen.BattleResult.gameObject.activeSelf, 20));
			// Each half opens with its inning line, a skill line comes before its play, and each
			// runner who scores gets a line after the play.
			Assert.Equal(new[]
			{
				"1 top",
				"A1: ground single to LF",
				"A2: home run to CF", "A1 scores", "A2 scores",
				"Now pitching: HP2",
				"A3 strikes out against HP2",
				"Batter A4 uses Power Swing",
				"A4: ground out to SS",
				"A5: fly out to RF",
				"1 bottom",
				"H1 walks against AP",
				"H1 steals a base",
				"H2: line single to RF", "H1 scores",
			}, Lines(screen));
			BattleScoreboard board = screen.ScoreboardAC;
			// The second-inning cell for the away side was never opened, so it is blank or null.
			Assert.Equal(new[] { "2", "" }, new[] { board.Away.TxScores[0].text, board.Away.TxScores[1].text ?? "" });
			Assert.Equal("1", board.Home.TxScores[0].text);
			Assert.Equal(new[] { "2", "2", "0" }, Texts(board.Away.TxRHE));
			Assert.Equal(new[] { "1", "1", "0" }, Texts(board.Home.TxRHE));
			Assert.Equal(new[] { "1局下", "2", "1" }, new[] { board.SmallScoreboard.TxInnings.text,
				board.SmallScoreboard.Away.ScoreAC.TxScore.text, board.SmallScoreboard.Home.ScoreAC.TxScore.text });
			// The third out of the top half is the last out shown.
			Assert.Equal(new[] { false, false, true }, Shown(board.Outs.FlyOuts.Nums));
			// H2 stands on first; H1 has scored from second.
			BattleRunnerAC onFirst = Assert.Single(screen.Runners, r => r.Pos == RunnerPos.BASE_1_RUNNER);
			Assert.Equal("H2", onFirst.Player.Name);
			Assert.DoesNotContain(screen.Runners, r => r.Pos == RunnerPos.BASE_2_RUNNER || r.Pos == RunnerPos.BASE_3_RUNNER);
			// The away side fields in the bottom half: its ninth batter at first base, its pitcher on the mound.
			Assert.Equal(new[] { "A9", "A2", "AP" }, new[] { screen.Fielders[0].Player.Name, screen.Fielders[7].Player.Name, screen.Fielders[9].Player.Name });
			// Names carry the card's 3 stars before them. The batter shown is H2, the last to bat,
			// with H3 next.
			Assert.Equal(new[] { "3★H2", "2棒", "3★H3", "3★AP", "先發" }, new[] { screen.InfoAC.Hitter.TxName.text,
				screen.InfoAC.Hitter.TxPos.text, screen.InfoAC.NextHitter.TxName.text, screen.InfoAC.Pitcher.TxName.text, screen.InfoAC.Pitcher.TxPos.text });
		}

		[Fact]
		public void TheResultTypesTheTeamsTheirScoreByInningAndTheirDecisionsAndHomeRunsFromTheOwnersSide()
		{
			// The second argument names the owner's side, here the away Tigers.
			Datas.BattleDatas.SetData(Game(null, null, Step(CmdState.GAMEOVER)), "Tigers");
			BattleResultController result = Make<BattleResultController>("BattleResult", false);

			result.Show(false);

			Assert.Equal(new[] { "Tigers", "Lions" }, new[] { result.Away.TxTeamNames[0].text, result.Home.TxTeamNames[0].text });
			// Away runs by inning: 2 in the first, then 0. Cell 11 comes from a blank cell in the
			// data.
			Assert.Equal(new[] { "2", "0", "0", "" }, new[] { result.Away.TxScores[0].text, result.Away.TxScores[1].text, result.Away.TxScores[2].text, result.Away.TxScores[11].text });
			Assert.Equal(new[] { "0", "1", "0", "" }, new[] { result.Home.TxScores[0].text, result.Home.TxScores[1].text, result.Home.TxScores[2].text, result.Home.TxScores[11].text });
			Assert.Equal(new[] { "2", "2", "0", "1", "1", "0" }, new[] { result.Away.TxRHE[0].text, result.Away.TxRHE[1].text,
				result.Away.TxRHE[2].text, result.Home.TxRHE[0].text, result.Home.TxRHE[1].text, result.Home.TxRHE[2].text });
			// The owner's side (the away Tigers) won.
			Assert.Equal(new[] { true, false, false, false }, Shown(result.Flag.MeWinFlag, result.Flag.MeLoseFlag, result.Flag.AwayWinFlag, result.Flag.HomeWinFlag));
			// The save pitcher is 0 in the data, so its name is blank; the home side hit no home
			// runs.
			Assert.Equal(new[] { "AP", "HP1", "", "A2", "" }, new[] { result.WinPitcher.TxName.text, result.LosePitcher.TxName.text,
				result.SavePitcher.TxName.text ?? "", result.AwayHomeRun.TxName.text, result.HomeHomeRun.TxName.text ?? "" });
			// The winner AP is marked with his away icon, and the loser HP1 with his home icon.
			Assert.Equal(new[] { true, false, true, false }, Shown(result.WinPitcher.AwayIcon, result.WinPitcher.HomeIcon,
				result.LosePitcher.HomeIcon, result.LosePitcher.AwayIcon));
		}

		[Fact]
		public void TheScoreboardAddsEachPlaysRunsHitsAndErrorsToTheBattingSideAndItsOutsUpToThree()
		{
			BattleScoreboard board = Make<BattleScoreboard>("Scoreboard");
			// The second argument marks the home side; the away team is passed first.
			board.Init(new TeamInfo(Team("t2", "Tigers", 2, 101, 101, 110), false), new TeamInfo(Team("t1", "Lions", 1, 201, 201, 210), true));

			// The bottom of the second: the home side bats.
			board.InitInns(2, false);
			Drain(board.UpdateRHEO(new Cmd2348Data(Play(Adds(2, 1, 1, 1)))));
			// Home totals: runs 2 + 1 = 3, hits 1 + 2 = 3 and errors 1 + 0 = 1, all in the
			// second-inning cell (index 1) and R H E. The away side is untouched.
			Drain(board.UpdateRHEO(new Cmd2348Data(Play(Adds(1, 2, 0, 3)))));

			Assert.Equal(new[] { "Tigers", "Lions" }, new[] { board.Away.TxName.text, board.Home.TxName.text });
			Assert.Equal(new[] { "", "3" }, new[] { board.Away.TxScores[1].text, board.Home.TxScores[1].text });
			Assert.Equal(new[] { "0", "0", "0" }, Texts(board.Away.TxRHE));
			Assert.Equal(new[] { "3", "3", "1" }, Texts(board.Home.TxRHE));
			Assert.Equal(new[] { "0", "3", "2局下" }, new[] { board.SmallScoreboard.Away.ScoreAC.TxScore.text,
				board.SmallScoreboard.Home.ScoreAC.TxScore.text, board.SmallScoreboard.TxInnings.text });
			// One out, then three more: the count stops at three.
			Assert.Equal(new[] { false, false, true }, Shown(board.Outs.FlyOuts.Nums));

			// A new half-inning opens its cell at 0, counts its outs from none and marks the batting side.
			board.InitInns(3, true);
			Drain(board.UpdateRHEO(new Cmd2348Data(Play(Adds(0, 0, 0, 1)))));

			Assert.Equal("0", board.Away.TxScores[2].text);
			Assert.Equal(new[] { true, false, false }, Shown(board.Outs.FlyOuts.Nums));
			Assert.Equal(new[] { true, false }, Shown(board.SmallScoreboard.Away.ScoreAC.AttackingFlag, board.SmallScoreboard.Home.ScoreAC.AttackingFlag));
		}

		[Fact]
		public void ATipNamesThePlaysResultFromItsRowAndALineNamesOnlyThePlayersThePlayConcerns()
		{
			BattleBroadcaster broadcaster = Make<BattleBroadcaster>("Broadcaster");
			// Each tip comes from a single hit command to the shortstop, with only the result
			// changed.
			Func<Cmd2Sub, string> tip = r => broadcaster.GetTip(new Cmd2348Data(Play(Hit(Cmd2Main.SS, r))));

			// A batted ball's tip is row 105 + result - 1; the others have rows of their own, and an
			// intentional walk none.
			Assert.Equal(new[] { "home run", "triple play", "walk", "strikeout", "strikeout", "wild pitch", "caught stealing", null },
				new[] { tip(Cmd2Sub.HOMERUN), tip(Cmd2Sub.TRIPLE_KILL), tip(Cmd2Sub.BB), tip(Cmd2Sub.SO), tip(Cmd2Sub.BUNT_SO),
					tip(Cmd2Sub.PB), tip(Cmd2Sub.STOLE_FAULT), tip(Cmd2Sub.IBB) });

			TeamInfo away = new TeamInfo(Team("t2", "Tigers", 2, 101, 101, 110), false);
			TeamInfo home = new TeamInfo(Team("t1", "Lions", 1, 201, 201, 210), true);
			Cmd2348Data error = new Cmd2348Data(Play(Hit(Cmd2Main.B3, Cmd2Sub.ERROR), Run(RunnerPos.HITTER, RunnerPos.BASE_1_RUNNER)));
			// The play data carries no players, so the runners are set by hand for the lines to
			// name them.
			error.RunningWay[0].Runner = away.Hitters[0];
			Cmd2348Data caught = new Cmd2348Data(Play(Hit(Cmd2Main.IGNORE, Cmd2Sub.STOLE_FAULT),
				Run(RunnerPos.BASE_2_RUNNER, RunnerPos.BASE_3_RUNNER, leavesBase: 1), Run(RunnerPos.BASE_1_RUNNER, RunnerPos.BASE_2_RUNNER, isOut: 1, leavesBase: 1)));
			caught.RunningWay[0].Runner = away.Hitters[1];
			caught.RunningWay[1].Runner = away.Hitters[2];
			Cmd2348Data wildPitch = new Cmd2348Data(Play(Hit(Cmd2Main.IGNORE, Cmd2Sub.PB), Run(RunnerPos.BASE_3_RUNNER, RunnerPos.BASE, scores: 1)));
			wildPitch.RunningWay[0].Runner = away.Hitters[1];

			// Each play is given a batter and the home pitcher HP1. The wild pitch line names the
			// pitcher, not the batter A4.
			Drain(broadcaster.ShowResult(away.Hitters[0], home.CurrentPitcher, error));
			Drain(broadcaster.ShowResult(away.Hitters[3], home.CurrentPitcher, caught));
			Drain(broadcaster.ShowResult(away.Hitters[3], home.CurrentPitcher, wildPitch));

			// An error names only where the ball went; a caught steal only the runner who is out.
			Assert.Equal("A1 reaches on an error by 3B\nA3 is caught stealing\nWild pitch by HP1\nA2 scores",
				broadcaster.GetComponent<ScrollTextAreaController>().TextArea.text);
		}

		[Fact]
		public void StartSkillsRaiseTheirOwnSideAndLowerTheOtherAndAStatusSentDuringTheMatchAddsToThem()
		{
			// Start skills: [10, [_, skill commands], [_, statuses]]. Start values: [11,
			// statuses]. Away fielder 1 uses Power Swing, shown as a buff for the away side and a
			// debuff for the home side.
			Json startSkills = A(10, A(0, A(AWAY, (int)Cmd9_13.FIELDER, 1, POWER_SWING)),
				A(0, Stats(AWAY, Cmd9_13.FIELDER, 1, 0, 5, 0, 0), Stats(HOME, Cmd9_13.PITCHER, 1, 0, 0, -3, 0)));
			Json startValues = A(11, Stats(AWAY, Cmd9_13.FIELDER, 1, 0, 5, 0, 0), Stats(AWAY, Cmd9_13.FIELDER, 2, 1, 0, 0, 0),
				Stats(HOME, Cmd9_13.PITCHER, 1, 0, 0, -3, 0));
			Datas.BattleDatas.SetData(Game(startSkills, startValues,
				Step(CmdState.STATUS_BACK, A(Stats(HOME, Cmd9_13.PITCHER, 1, 2, 0, 0, 0))),
				Step(CmdState.GAMEOVER)));
			BattleGameController screen = MakeBattleScreen();

			screen.StartBattle();

			Assert.True(FrameLoop.RunUntil(() => screen.BattleResult.gameObject.activeSelf, 10));
			BattleSkillInfoController info = screen.SkillInfo;
			Assert.Equal(new[] { "Power Swing", "", "", "Power Swing" }, new[] { info.Away.TxBuffs.text, info.Away.TxDebuffs.text,
				info.Home.TxBuffs.text, info.Home.TxDebuffs.text });
			// A side's start values are its players' added up.
			Assert.Equal(new[] { "+1", "+5", "0", "0" }, Array.ConvertAll(info.Away.Values, v => v.TxValue.text));
			Assert.Equal(new[] { "0", "0", "-3", "0" }, Array.ConvertAll(info.Home.Values, v => v.TxValue.text));
			// The home pitcher: start values and the sent status together, on a card worth 100.
			Assert.Equal(new[] { "+2", "0", "-3", "0" }, Array.ConvertAll(screen.InfoAC.Pitcher.Skills, v => v.TxValue.text));
			Assert.Equal("99", screen.InfoAC.Pitcher.TxTotal.text);
			// Its effects show the sent status only.
			Assert.Equal(new[] { true, false, false, false }, Shown(Array.ConvertAll(screen.Fielders[9].EffectAC.UpEffects, a => a.gameObject)));
			Assert.DoesNotContain(true, Shown(Array.ConvertAll(screen.Fielders[9].EffectAC.DownEffects, a => a.gameObject)));
		}

		[Fact]
		public void PausingHoldsTheMatchAndASpeedChosenMeanwhileTakesHoldWhenItGoesOn()
		{
			Datas.BattleDatas.SetData(Game(null, null,
				Step(CmdState.PA, Play(Hit(Cmd2Main.LF, Cmd2Sub.GROUND_1B), Run(RunnerPos.HITTER, RunnerPos.BASE_1_RUNNER), Adds(0, 1, 0, 0))),
				Step(CmdState.PA, Play(Hit(Cmd2Main.IGNORE, Cmd2Sub.SO), Run(RunnerPos.HITTER, RunnerPos.HITTER, isOut: 1), Adds(0, 0, 0, 1))),
				Step(CmdState.GAMEOVER)));
			BattleGameController screen = MakeBattleScreen();
			screen.StartBattle();
			// Waits until the first play is called, so the pause comes between the two plays.
			Assert.True(FrameLoop.RunUntil(() => Lines(screen).Length == 2, 10));

			screen.Pause = true;
			// A speed chosen while paused is kept aside rather than applied.
			BattleAnimatorTriggerRoutine.SpeedMultiple = 3f;
			// 300 frames pass with no new line and no result.
			for (int i = 0; i < 300; i++)
			{
				FrameLoop.Step();
			}

			Assert.Equal(new[] { "1 top", "A1: ground single to LF" }, Lines(screen));
			Assert.False(screen.BattleResult.gameObject.activeSelf);
			Assert.Equal(0f, BattleAnimatorTriggerRoutine.SpeedMultiple);
			Assert.Equal(new[] { false, true }, Shown(screen.PauseButton.PauseFlag, screen.PauseButton.PlayFlag));

			screen.Pause = false;

			Assert.Equal(3f, BattleAnimatorTriggerRoutine.SpeedMultiple);
			Assert.Equal(new[] { true, false }, Shown(screen.PauseButton.PauseFlag, screen.PauseButton.PlayFlag));
			Assert.True(FrameLoop.RunUntil(() => screen.BattleResult.gameObject.activeSelf, 10));
			Assert.Equal(new[] { "1 top", "A1: ground single to LF", "A2 strikes out against HP1" }, Lines(screen));
		}

		/// <summary>
		/// The records as request 12 and the match data hold them: home then away, each its pitchers
		/// and its batters, a list's first row skipped.
		/// </summary>
		private static Json Records()
		{
			// Pitchers: [card, runs, earned runs, outs, batters faced, hits, home runs, strikeouts, walks, win, loss, save].
			Json pitchers = A(0, A(110, 4, 3, 20, 27, 7, 1, 5, 2, 1, 0, 1), A(111, 1, 0, 0, 2, 1, 0, 0, 1, 0, 1, 0),
				A(112, 2, 2, 0, 3, 2, 0, 0, 1, 0, 0, 1));
			// Batters: [card, plate appearances, at bats, hits, runs batted in, strikeouts, walks, _, home runs, errors].
			Json batters = A(0, A(101, 5, 5, 2, 1, 1, 0, 0, 1, 0), A(102, 1, 0, 0, 0, 0, 1, 0, 0, 0));
			// The home lists are empty, and the second side holds the pitchers and batters, so the
			// pages list AP and the Tigers' batters.
			return A(0, A(0, A(0, A()), A(0, A())), A(0, A(0, pitchers), A(0, batters)));
		}

		/// <summary>
		/// The record's page tabs, named Tab0 to Tab3 and wired to RefreshPage as the prefab has them.
		/// </summary>
		private TabButton[] Tabs(BattlePlayerRecord record)
		{
			TabButton[] tabs = new TabButton[4];
			for (int i = 0; i < tabs.Length; i++)
			{
				GameObject go = new GameObject("Tab" + i);
				_built.Add(go);
				tabs[i] = go.AddComponent<TabButton>();
				// These are plain objects, not built by Make. Turning a tab on calls RefreshPage,
				// which picks the page.
				tabs[i].OnChecked.AddListener(record.RefreshPage);
			}
			return tabs;
		}

		private static string[] Row(BattlePlayerRecord.RowData row)
		{
			List<string> all = new List<string> { row.TxName.text };
			all.AddRange(Texts(row.ScoreRow.TxColumns));
			// The name and the first nine columns, ten strings in all.
			return all.GetRange(0, 10).ToArray();
		}

		[Fact]
		public void ThePitchersPageShowsInningsTheERAAndOneDecisionAndTheBattersPageTheOrderAndAverage()
		{
			BattlePlayerRecord record = Make<BattlePlayerRecord>("PlayerRecord", false);
			TabButton[] tabs = Tabs(record);
			record.Show(new PlayerRecordStruct(Records()));

			// Tab 2 is the pitchers' page.
			tabs[2].IsOn = true;

			Assert.Equal(new[] { "", "局數", "失分", "責失", "三振", "防率", "打席", "被安", "被全", "四壞" }, Texts(record.TitleRow.TxColumns));
			// 20 outs are 6.2 innings, and 3 earned runs over them an ERA of 4.05.
			Assert.Equal(new[] { "AP", "6.2", "4", "3", "5", "4.05", "27", "7", "1", "2" }, Row(record.Players[0]));
			// AP2 has 0 outs and 0 earned runs, which show as 0.0 innings and 0.00. AP3 gave up 2
			// earned runs with no outs, which shows 99.99.
			Assert.Equal(new[] { "0.0", "0.00" }, new[] { Row(record.Players[1])[1], Row(record.Players[1])[5] });
			Assert.Equal(new[] { "0.0", "99.99" }, new[] { Row(record.Players[2])[1], Row(record.Players[2])[5] });
			// A win outranks a save; a loss or a save alone shows itself.
			Assert.Equal(new[] { true, false, false }, Shown(record.Players[0].Title.WinFlag, record.Players[0].Title.LoseFlag, record.Players[0].Title.SaveFlag));
			Assert.Equal(new[] { false, true, false }, Shown(record.Players[1].Title.WinFlag, record.Players[1].Title.LoseFlag, record.Players[1].Title.SaveFlag));
			Assert.Equal(new[] { false, false, true }, Shown(record.Players[2].Title.WinFlag, record.Players[2].Title.LoseFlag, record.Players[2].Title.SaveFlag));

			// Tab 3 is the batters' page.
			tabs[3].IsOn = true;

			Assert.Equal("棒次", record.TitleRow.TxColumns[0].text);
			// A1 has 2 hits in 5 at bats, which shows 0.400. A2 had no at bats and shows 0.000.
			Assert.Equal(new[] { "A1", "5", "5", "2", "1", "1", "0.400", "1", "0", "0" }, Row(record.Players[0]));
			Assert.Equal("0.000", Row(record.Players[1])[6]);
			Assert.Equal(new[] { "1", "2" }, new[] { record.Players[0].Title.TxNum.text, record.Players[1].Title.TxNum.text });
			Assert.True(record.Players[1].Title.TxNum.gameObject.activeSelf);
			Assert.False(record.Players[1].Title.LoseFlag.activeSelf);
			// The third row of the pitchers' page is cleared.
			Assert.Equal("", record.Players[2].TxName.text);
		}

		private Json Result(string byWho)
		{
			Json result = new Json();
			// Only the match data and an optional side; with null, no side key is written.
			result[BattleStage.BATTLE_TAG] = Game(null, null, Step(CmdState.GAMEOVER));
			if (byWho != null)
			{
				result[BattleStage.BATTLE_BYWHO_TAG] = byWho;
			}
			return result;
		}

		[Fact]
		public void TheReducedPanelTellsTheResultFromItsOwnersSideAndFetchesThePlayerRecordsOnce()
		{
			// Signed in, as after LoginController's login.
			NetManager.Initialize(_server.Url + "gateway", NetMode.Version1);
			NetManager.OnLoginSuccess("S1", "abc");
			_server.Answer = hit => hit.Url.StartsWith("/gateway")
				? LocalServer.Reply(200, "{\"status\":0,\"seq\":" + Json.Parse(hit.Form("cmd"))["seq"].IntValue
					+ ",\"cmds\":[{\"rid\":12,\"status\":0,\"data\":" + Records() + "}]}")
				: LocalServer.Reply(404, "");
			SBSettings.Const.SetData(Rows("'19':{'id':19,'value':600},'20':{'id':20,'value':300},'132':{'id':132,'value':900},"
				+ "'6050':{'id':6050,'value':5},'6051':{'id':6051,'value':1200}"));
			// The player's team is Bears, which plays in neither match.
			Datas.UserData.SetData(Json.Parse("{\"id\":\"0001000000011\",\"nickname\":\"Bears\",\"sex\":1,\"assistant\":30,"
				+ "\"captain\":2,\"logo\":4,\"level\":12,\"login_day\":3,\"newbie_state\":[0,1],\"corps_id\":7}"));
			BattleReduceResultPanel lions = Make<BattleReduceResultPanel>("ReducedPanel");
			BattleReduceResultPanel nobody = Make<BattleReduceResultPanel>("ReducedPanel2");
			// The prefab holds the four result marks and the records hidden.
			foreach (BattleReduceResultInfo panelInfo in new[] { lions.battleResultInfo, nobody.battleResultInfo })
			{
				Array.ForEach(new[] { panelInfo.Win, panelInfo.Lose, panelInfo.HomeWin, panelInfo.AwayWin }, o => o.SetActive(false));
			}
			lions.PlayerRecord.gameObject.SetActive(false);
			Json tie = Result(null);
			tie[BattleStage.BATTLE_TAG][1]["i"][0][2] = 3;
			tie[BattleStage.BATTLE_TAG][1]["i"][1][2] = 3;

			// Told from the Lions' side, who lost 1 to 2.
			Drain(lions.ShowStage(SID.WarController, new object[] { Result("Lions") }));
			// Told from the player's side (Bears, not playing): a 3 to 3 tie goes to the home side.
			Drain(nobody.ShowStage(SID.WarController, new object[] { tie }));

			BattleReduceResultInfo info = lions.battleResultInfo;
			Assert.Equal(new[] { "Lions", "1", "Tigers", "2" }, new[] { info.UIHomeName.text, info.UIHomeScore.text, info.UIAwayName.text, info.UIAwayScore.text });
			Assert.Equal(new[] { false, true, false, false }, Shown(info.Win, info.Lose, info.HomeWin, info.AwayWin));
			info = nobody.battleResultInfo;
			Assert.Equal(new[] { false, false, true, false }, Shown(info.Win, info.Lose, info.HomeWin, info.AwayWin));
			Assert.Equal("Bears", info.ByWho);

			TabButton[] tabs = Tabs(lions.PlayerRecord);
			// The first call fetches the records from the gateway. The second one, after the panel
			// has shown, makes no new request, so the server sees a single post.
			lions.ShowPlayerRecord();
			Assert.True(FrameLoop.RunUntil(() => lions.PlayerRecord.gameObject.activeSelf, 5));
			lions.ShowPlayerRecord();
			for (int i = 0; i < 10; i++)
			{
				FrameLoop.Step();
			}
			tabs[2].IsOn = true;

			LocalServer.Hit post = Assert.Single(_server.Hits, h => h.Url.StartsWith("/gateway"));
			// The request carries the summary's "h" value as its data.
			Assert.Equal("{\"rid\":12,\"data\":\"h42\"}", Json.Parse(post.Form("cmd"))["cmds"][0].ToString());
			Assert.Equal("AP", lions.PlayerRecord.Players[0].TxName.text);
		}

		[Fact]
		public void WithQuickResultsAMatchOpensOnTheReducedPanelToldFromTheSideItIsShownFor()
		{
			GameObject canvas = new GameObject("BattleTestsCanvas");
			_built.Add(canvas);
			SBStage.ExInitialize("BattleTestsCanvas", SID.MainMenuController);
			BattleReduceResultPanel prefab = Make<BattleReduceResultPanel>("BattleReduceResultPanel", false);
			Resources.Place("Prefab/Stage/BattleReduceResultPanel", prefab.gameObject);
			Json result = Result(null);
			// QuickBattle is static, so the finally block puts it back even if an assertion fails.
			SettingPanel.QuickBattle = true;
			try
			{
				// With quick results on, the match data is handed to the reduced panel and not
				// played.
				BattleStage.ShowSimple(result, "Lions");

				Assert.True(FrameLoop.RunUntil(() => StageManager.GetStage(SID.BattleReduceResultPanel) != null, 5));
			}
			finally
			{
				SettingPanel.QuickBattle = false;
			}

			// ShowSimple writes the side it is shown for into the result.
			Assert.Equal("Lions", result[BattleStage.BATTLE_BYWHO_TAG].StringValue);
			BattleReduceResultInfo info = ((BattleReduceResultPanel)StageManager.GetStage(SID.BattleReduceResultPanel)).battleResultInfo;
			Assert.Equal("Lions", info.ByWho);
			// The Lions are in the match, so a side is set; they lost 1 to 2, so IsWhoWin is
			// false.
			Assert.True(info.HasWhoJoin);
			Assert.False(info.IsWhoWin);
			// The match is not played.
			Assert.Null(Datas.BattleDatas.Data);
		}
	}
}
