/*
 * Xunit tests for the balance tree and for level data: parsing and printing trees, the attach
 * rules of an arm, balance states, capacity and solution counts, topology, seeded random trees,
 * level scores and the game data check. The tree tests build trees straight from strings. The last
 * two tests run on game state and read the messages gathered in `log`.
 */
using System;
using System.Linq;
using GameDataNS;
using Xunit;

/// <summary>J11: the balance tree rules, the level score and the game data check.</summary>
public class TreeTests : GameTest
{
	static BalanceTreeNode Parse(string s)
	{
		return BalanceTreeNode.FromStringRecurse(s);
	}

	static BalanceTreeNode Leaf(int weight)
	{
		return new BalanceTreeNode(new BalanceTreeNodeData(weight));
	}

	[Fact]
	public void TreesPrintAsTheyParse()
	{
		Assert.Equal("((F2,),(2,))", Parse("((F2,),(2,))").ToStringRecurse());
		// The flags of a weight may be written in either order, but they always print back in one
		// order, here `?F4`.
		Assert.Equal("((?F4,),(((F2,),(2,)),))", Parse("((F?4,),(((F2,),(2,)),))").ToStringRecurse());
		// A string with no final closing parenthesis gives null instead of an exception.
		Assert.Null(Parse("((1,),(1,),"));
	}

	[Theory]
	[InlineData("((2),(3,))", "separator not found")]
	[InlineData("(2,3)", "not a balance")]
	[InlineData("((2x,),(1,))", "Error when decoding")]
	[InlineData("((F,),(1,))", "bad format")]
	public void MalformedTreesAreRejected(string tree, string error)
	{
		Assert.Contains(error, Assert.Throws<ArgumentException>(() => Parse(tree)).Message);
	}

	[Fact]
	public void AnArmTakesAWeightAndABalloonButNeverTwoOfAKind()
	{
		BalanceTreeNode arm = new BalanceTreeNode();
		BalanceTreeNode weight = Leaf(2), balloon = Leaf(-1);
		// The expected return values are fixed step by step. Attaching the same node a second time
		// gives false again.
		Assert.False(arm.AttachLeafNode(weight));
		Assert.False(arm.AttachLeafNode(weight));
		Assert.True(arm.AttachLeafNode(Leaf(3)));
		Assert.False(arm.AttachLeafNode(balloon));
		Assert.True(arm.AttachLeafNode(Leaf(-2)));
		arm.DetachLeafNode(weight);
		Assert.Null(arm.leftNode);
		Assert.True(arm.AttachLeafNode(Leaf(-2)));

		// The right arm of this tree holds a nested scale. It still takes a negative leaf but
		// refuses a positive one.
		BalanceTreeNode holdsBalance = Parse("((F?4,),(((F2,),(2,)),))").rightNode;
		Assert.False(holdsBalance.CanAttachLeafNode(Leaf(1)));
		Assert.True(holdsBalance.CanAttachLeafNode(Leaf(-1)));
	}

	[Theory]
	[InlineData("((2,),(2,))", BalanceTreeNodeInfoBalanceState.Balanced, true)]
	[InlineData("((3,),(2,))", BalanceTreeNodeInfoBalanceState.Left, false)]
	[InlineData("((1,),(2,))", BalanceTreeNodeInfoBalanceState.Right, false)]
	[InlineData("((1,-1),(1,-1))", BalanceTreeNodeInfoBalanceState.Inconsistent, false)]
	[InlineData("((4,),(((3,),(1,)),))", BalanceTreeNodeInfoBalanceState.Balanced, false)]
	public void ScalesTiltTowardTheHeavierSide(string tree, BalanceTreeNodeInfoBalanceState state, bool allBalanced)
	{
		BalanceTreeNode root = Parse(tree);
		root.CalculateAllBalance();
		Assert.Equal(state, root.GetBalance());
		Assert.Equal(allBalanced, root.IsAllBalanced());
	}

	[Fact]
	public void CapacityListsTheSolvableRootWeightsAndSolveBalancesTheTree()
	{
		BalanceTreeNode root = Parse("((1,1),(1,))");
		root.CalculateCapacity(3);
		// For a limit of 3, the solvable root weights of this tree are 4 and 6.
		Assert.Equal(new object[] { 4, 6 }, root.nodeInfo.GetCapacity().ToArray());
		Assert.Equal(3, root.SolutionCount());
		BalanceTreeNode twoSplitArms = Parse("((1,1),(1,1))");
		twoSplitArms.CalculateCapacity(2);
		Assert.Equal(6, twoSplitArms.SolutionCount());
		// `Solve` is expected to return false here, yet it still leaves every scale balanced, as
		// the next two lines show.
		Assert.False(root.Solve(7));
		root.CalculateAllBalance();
		Assert.True(root.IsAllBalanced());

		BalanceTreeNode impossible = Parse("((-1,),(1,))");
		impossible.CalculateCapacity(3);
		Assert.Equal(0, impossible.SolutionCount());
		// With zero solutions, `Solve` is expected to return true.
		Assert.True(impossible.Solve(7));
	}

	[Fact]
	public void TopologyCountsTheScales()
	{
		// The root and its nested scale make two scales.
		Assert.Equal(2, Parse("((F?4,),(((F2,),(2,)),))").GetTopology());
		Assert.Equal(3, BalanceTreeNode.CreateTreeTopology(3).GetTopology());
	}

	[Fact]
	public void ARandomTreeComesOutBalancedAndTheSameForTheSameSeed()
	{
		BalanceTreeNode tree = BalanceTreeNode.BuildRandomBalanceTree(2, 2, 1, 1, 4, 12345);
		// The same seed must give the same tree string.
		Assert.Equal(tree.ToStringRecurse(), BalanceTreeNode.BuildRandomBalanceTree(2, 2, 1, 1, 4, 12345).ToStringRecurse());
		Assert.Equal(2, tree.GetTopology());
		tree.CalculateAllBalance();
		Assert.True(tree.IsAllBalanced());
		Assert.Equal(3, tree.RemoveFreeNodesRecurse().Count);
	}

	[Fact]
	public void LevelScoreComesFromPointsOrFromTheRandomParameters()
	{
		StartGame();
		Do("tap Play", "tap 0", "tap 1");
		GameManager game = GameManager.Instance;
		// Scores for episode 0, levels 0 to 4, are read after playing through `tap 0` and `tap 1`.
		Assert.Equal(1, game.GetLevelScore(0, 0));
		Assert.Equal(5, game.GetLevelScore(0, 3));
		Assert.Equal(1, game.GetLevelScore(0, 2));
		Assert.Equal(20, game.GetLevelScore(0, 4));
		// An empty `level_T` has no type, so its score is 0 and an error is logged.
		DataManager.Instance.gd.myGame.episode[0].level[1] = new level_T();
		Assert.Equal(0, game.GetLevelScore(0, 1));
		Assert.Contains("Unknown level type", log.ToString());
	}

	[Fact]
	public void TheDataCheckReportsBadLevelsOnly()
	{
		GameDataManager data = new GameDataManager();
		data.Load();
		// The data as loaded must give no `#ERROR#` message before it is damaged on purpose.
		Assert.DoesNotContain("#ERROR#", log.ToString());
		data.myGame.episode[0].level[0] = new level_T();
		data.myGame.episode[0].level[1].pointsSpecified = false;
		data.myGame.episode[1].level[0].randomBalance.nbFreeWeights = 4;
		data.Check();
		// The "LEVEL #" numbers count within an episode, so episode 1's first level is also
		// reported as #0.
		Assert.Contains("LEVEL #0 is of UNKOWN type", log.ToString());
		Assert.Contains("LEVEL #1 Score points NOT SPECIFIED", log.ToString());
		Assert.Contains("LEVEL #0 WRONG PARAMETERS", log.ToString());
	}
}
