/*
 * Checks the rules on Hub's state: how the account reply string is parsed, how score maps to level
 * and progress, how spending coins is refused below zero, and which team and spawn points a joined
 * team match gives. The stored score and coin fields carry offsets of 1988 and 27 over the plain
 * values, as the expected numbers show.
 */
using UnityEngine;
using Xunit;

/// <summary>The account, level, coin and team rules that the game rests on.</summary>
public class RulesTests : GameTest
{
    [Fact]
    public void TheUserInfoReplyFillsTheAccount()
    {
        PlayerPrefs.SetInt("training", 1);
        // Fields are split by '|'. The sixth field holds the weapon, tank, power and accessory
        // lists, split by ';' and then ','. The empty last list gives an empty accessories array.
        Hub.setUserInfo("true:Ann|ann@example.com|150|30|key1|0,1,2;3,4;5;|Bob:400,Cy:0");
        // Score 150 is stored as 150+1988=2138, and coins 30 as 30+27=57.
        Assert.Equal(new object[] { 1, "Ann", "ann@example.com", 2138, 57, "key1" }, new object[] { Hub.type, Hub.nickname, Hub.email, Hub.sxc, Hub.cns, Hub.webkey });
        Assert.Equal(new[] { 0, 1, 2 }, Hub.weapons);
        Assert.Equal(new[] { 3, 4 }, Hub.tanks);
        Assert.Equal(new[] { 5 }, Hub.powers);
        Assert.Empty(Hub.accessories);
        Assert.Equal(new[] { "Bob", "Cy" }, Hub.friends);
        Assert.Equal(new[] { 400, 0 }, Hub.friends_score);
        Assert.Equal(2, Hub.getLevel());
        // Level 2 spans 100 to 300 points, so 150 gives (150-100)/200 = 0.25.
        Assert.Equal(0.25f, Hub.getLevelProgress());
        Hub.friendsUpdate("");
        Assert.Null(Hub.friends);
    }

    [Theory]
    [InlineData(0, 1, 0f)]
    [InlineData(99, 1, 0.99f)]
    [InlineData(100, 2, 0f)]
    [InlineData(299, 2, 0.995f)]
    [InlineData(300, 3, 0f)]
    public void LevelLStartsAt50LTimesLMinus1Points(int score, int level, float progress)
    {
        // Example: 299 is in level 2, so progress is (299-100)/200 = 0.995.
        Hub.sxc = score + 1988;
        Assert.Equal(level, Hub.calculateLevel(score));
        Assert.Equal(progress, Hub.getLevelProgress(), 3);
    }

    [Fact]
    public void CoinsCannotGoBelowZero()
    {
        // A stored 37 means 10 coins, so spending 11 fails and leaves the value unchanged.
        Hub.cns = 27 + 10;
        Assert.False(Hub.addCns(-11));
        Assert.Equal(37, Hub.cns);
        Assert.True(Hub.addCns(-10));
        Assert.Equal(27, Hub.cns);
    }

    [Fact]
    public void ATeamMatchPutsMeOnTheSmallerSideAndEachTeamOnItsHalfOfTheSpawnPoints()
    {
        ToMenu();
        JoinAs("Bob", "3-1", 3, 1, 0);
        Hub.connectToRoom("3-1");
        Run("wait 0.5");
        Assert.Equal(5, Application.loadedLevel);
        Assert.Equal(1, (int)PhotonNetwork.player.customProperties["team"]);
        Assert.True(Hub.realStart);
        // The spawn point is picked at random, so the check repeats: team 0 must land on x -15 and
        // team 1 on x 15.
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal(-15, Hub.getRandomPosition(0).position.x);
            Assert.Equal(15, Hub.getRandomPosition(1).position.x);
        }
    }
}
