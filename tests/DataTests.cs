/*
 * Tests for a JSON batch store kept in PlayerPrefs, the behaviour-tree composite nodes, a random
 * enumerator that avoids repeats, and the easing curves. Leaf is a scripted node that lets the
 * tree tests count which children a composite reached on each tick. Batch, Row and Col read a
 * committed batch back from the prefs file named by CARS_PREFS, which the Game fixture sets, and
 * walk into its rows and columns.
 */
using System;
using System.Collections.Generic;
using Common.BehaviourTrees;
using Common.Connection;
using Common.MiniJSON;
using Common.Utils;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DataTests
	{
		// A leaf that reports the given statuses in turn, the last one for good.
		sealed class Leaf : Node
		{
			/// <summary>
			/// Holds the statuses still to report. When one is left, Peek keeps it in place, so
			/// Leaf(RUNNING, SUCCESS) gives RUNNING and then SUCCESS on every later tick. An empty
			/// list would make Peek throw.
			/// </summary>
			readonly Queue<Status> next;
			/// <summary>
			/// Counts Update calls, so a test can tell which children a composite ticked.
			/// </summary>
			public int ticks;

			public Leaf(params Status[] statuses) { next = new Queue<Status>(statuses); }

			public override void Update()
			{
				ticks++;
				status = next.Count > 1 ? next.Dequeue() : next.Peek();
			}
		}

		// A kept batch, read from the PlayerPrefs file.
		static object Batch(int n)
		{
			// The prefs file is one JSON object, and the value under DatapileUtil.key(n) is itself
			// a JSON string, so it is deserialized twice. Batch 0 is the first commit and batch 1
			// the second.
			var prefs = (Dictionary<string, object>)Json.Deserialize(System.IO.File.ReadAllText(Environment.GetEnvironmentVariable("CARS_PREFS")));
			return Json.Deserialize((string)prefs[DatapileUtil.key(n)]);
		}

		static Dictionary<string, object> Row(object batch, int i) { return (Dictionary<string, object>)((List<object>)batch)[i]; }

		/// <summary>
		/// A row's columns are the list under "col", each one a dictionary.
		/// </summary>
		static Dictionary<string, object> Col(object batch, int row, int col) { return (Dictionary<string, object>)((List<object>)Row(batch, row)["col"])[col]; }

		[Fact]
		public void TransactionCommitsItsRowsAsOneJsonBatchAfterTheKeptOnes()
		{
			// With boot false, the fixture only gives a fresh prefs file and resets the engine; no
			// scene is built.
			using (new Game(boot: false))
			{
				var pile = new Datapile();
				IDatapileTransaction first = pile.transaction();
				DatapileIdRef player = first.ensure("game", "player", new Dictionary<string, object> { { "name", "ann" } });
				DatapileIdRef level = first.lookup("game", "level", new Dictionary<string, object> { { "no", 3 } });
				first.insert("stats", "score", new Dictionary<string, object> { { "player", player }, { "level", level }, { "stars", 2 } });
				// Rows are only written at commit, so nothing is kept yet.
				Assert.False(PlayerPrefs.HasKey(DatapileUtil.key(0)));
				first.commit();
				IDatapileTransaction second = pile.transaction();
				second.insert("stats", "login", new Dictionary<string, object> { { "day", "mon" } });
				second.commit();

				object batch = Batch(0);
				Assert.Equal(3, ((List<object>)batch).Count);
				Assert.Equal(new object[] { "ensure", "lookup", "insert" }, ((List<object>)batch).ConvertAll(r => ((Dictionary<string, object>)r)["op"]));
				Assert.Equal("stats", Row(batch, 2)["sch"]);
				Assert.Equal("score", Row(batch, 2)["tbl"]);
				Assert.InRange((long)Row(batch, 2)["ts"], Util.now() - 5, Util.now());
				// The refs from ensure and lookup come back as "ref" values 0 and 1, their
				// positions in the batch. MiniJSON reads integers as long, hence 0L.
				Assert.Equal(0L, Col(batch, 2, 0)["ref"]);
				Assert.Equal(1L, Col(batch, 2, 1)["ref"]);
				Assert.Equal("stars", Col(batch, 2, 2)["n"]);
				Assert.Equal(2L, Col(batch, 2, 2)["v"]);
				// A plain value has "n" and "v" but no "ref".
				Assert.False(Col(batch, 2, 2).ContainsKey("ref"));
				object next = Batch(1);
				Assert.Equal("mon", Col(next, 0, 0)["v"]);
				Assert.Single((List<object>)next);
			}
		}

		[Fact]
		public void SequenceAndSelectorStopAtTheDecidingChildEachTick()
		{
			var done = new Leaf(Status.SUCCESS);
			var busy = new Leaf(Status.RUNNING, Status.SUCCESS);
			var never = new Leaf(Status.FAILURE);
			// Trace: tick 1 done=SUCCESS, busy=RUNNING, so the sequence runs and never is not
			// ticked. Tick 2 starts again at done, busy=SUCCESS, never=FAILURE, giving ticks 2, 2,
			// 1.
			var sequence = new SequenceNode(done, busy);
			sequence.Add(never);
			sequence.Update();
			Assert.Equal(Status.RUNNING, sequence.status);
			Assert.Equal(0, never.ticks);
			sequence.Update();
			Assert.Equal(Status.FAILURE, sequence.status);
			Assert.Equal(new[] { 2, 2, 1 }, new[] { done.ticks, busy.ticks, never.ticks });

			var fails = new Leaf(Status.FAILURE);
			// Tick 1: fails, then RUNNING. Tick 2: fails again (2 ticks), the middle leaf now
			// FAILURE, the last SUCCESS.
			var selector = new SelectorNode(fails, new Leaf(Status.RUNNING, Status.FAILURE), new Leaf(Status.SUCCESS));
			selector.Update();
			Assert.Equal(Status.RUNNING, selector.status);
			selector.Update();
			Assert.Equal(Status.SUCCESS, selector.status);
			Assert.Equal(2, fails.ticks);
			selector = new SelectorNode(new Leaf(Status.FAILURE));
			selector.Update();
			Assert.Equal(Status.FAILURE, selector.status);

			// With no children, a sequence succeeds and a selector fails.
			var empty = new SequenceNode();
			empty.Update();
			Assert.Equal(Status.SUCCESS, empty.status);
			var none = new SelectorNode();
			none.Update();
			Assert.Equal(Status.FAILURE, none.status);
		}

		[Fact]
		public void ParallelTicksAllAndLoopRunsItsChildrenInTurnForever()
		{
			var a = new Leaf(Status.SUCCESS);
			var b = new Leaf(Status.RUNNING, Status.SUCCESS);
			// The test expects FAILURE while b still reports RUNNING and SUCCESS once both
			// succeed, with both ticked each time.
			var parallel = new ParallelNode(b, a);
			parallel.Update();
			Assert.Equal(Status.FAILURE, parallel.status);
			parallel.Update();
			Assert.Equal(Status.SUCCESS, parallel.status);
			Assert.Equal(new[] { 2, 2 }, new[] { a.ticks, b.ticks });

			var first = new Leaf(Status.RUNNING, Status.RUNNING, Status.SUCCESS);
			var second = new Leaf(Status.FAILURE);
			// Six ticks: first runs R, R, S (ticks 1 to 3), second fails (4), first gives SUCCESS
			// (5), second fails (6). That makes 4 and 2 ticks, and the loop stays RUNNING.
			var loop = new LoopNode(first, second);
			for (int i = 0; i < 6; i++)
				loop.Update();
			Assert.Equal(Status.RUNNING, loop.status);
			Assert.Equal(new[] { 4, 2 }, new[] { first.ticks, second.ticks });
		}

		[Fact]
		public void RandomButNotPreviousNeverRepeatsAPickButReachesAll()
		{
			var items = new List<string> { "a", "b", "c" };
			IEnumerator<string> picks = Enumerators.RandomButNotPrevious(items);
			var seen = new HashSet<string>();
			string previous = null;
			// previous starts as null, so the first pick always passes; 300 draws leave room to
			// reach all three items.
			for (int i = 0; i < 300; i++)
			{
				Assert.True(picks.MoveNext());
				Assert.NotEqual(previous, picks.Current);
				seen.Add(previous = picks.Current);
			}
			Assert.Equal(3, seen.Count);
			IEnumerator<string> one = Enumerators.RandomButNotPrevious(new List<string> { "a" });
			for (int i = 0; i < 3; i++)
				Assert.True(one.MoveNext() && one.Current == "a");
			// An empty list yields nothing, while a single item is repeated.
			Assert.False(Enumerators.RandomButNotPrevious(new List<string>()).MoveNext());
		}

		[Fact]
		public void EveryEaseStartsAndEndsOnItsBoundsAndClampsTime()
		{
			// The last argument is time. Values below 0 or above 1 must clamp to the bounds 2 and
			// 6, compared to five decimal places.
			foreach (EaseType type in Enum.GetValues(typeof(EaseType)))
			{
				Assert.Equal(2f, Easing.Ease(type, 2f, 6f, 0f), 5);
				Assert.Equal(6f, Easing.Ease(type, 2f, 6f, 1f), 5);
				Assert.Equal(2f, Easing.Ease(type, 2f, 6f, -1f), 5);
				Assert.Equal(6f, Easing.Ease(type, 2f, 6f, 3f), 5);
			}
			// OutBack goes past its end before it settles.
			Assert.True(Easing.Ease(EaseType.OutBack, 2f, 6f, 0.8f) > 6f);
		}
	}
}
