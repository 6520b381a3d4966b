using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static void Relogin(string password = "pw")
    {
        Run("click Logout logout", "wait 0.2", "type Email ann@example.com", "type Password " + password, "click LoginPanel login", "wait 0.2");
    }

    static float Speed(string panel, string clip) { return Host.Find(panel).GetComponent<Animation>()[clip].speed; }

    [Fact]
    public void PanelsOpenOneAtATimeWithCameraMovesAndTheBackKeyClosesThem()
    {
        ToMenu();
        // Panel 2 swaps the colour panel in and the shop panel out and moves the camera to x = 50.
        // The top panel takes the camera to 20, the back key brings it back to 0, and a second
        // back key asks to quit.
        Assert.Equal(-1, Speed("ColorPanel", "colorPanel"));
        Run("click Menu togglePanel 2", "wait 2");
        Assert.Equal(1, Speed("ColorPanel", "colorPanel"));
        Assert.Equal(-1, Speed("ShopPanel", "settingsPanel"));
        Assert.Equal(50, Host.Find("MenuCamera").transform.position.x, 0);
        Run("click Menu toggleTop", "wait 2");
        Assert.Equal(1, Speed("ShopPanel", "settingsPanel"));
        Assert.Equal(20, Host.Find("MenuCamera").transform.position.x, 0);
        Run("key Escape", "wait 2");
        Assert.Equal(1, Speed("TopPanel", "topPanel"));
        Assert.Equal(0, Host.Find("MenuCamera").transform.position.x, 0);
        Assert.False(Engine.quitRequested);
        Run("key Escape");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void TheRatePopupShowsOnTheFifteenthOpeningUntilRated()
    {
        // Counter trace: ToMenu's opening makes 13 into 14, and the opening after Relogin makes
        // 15, which shows the popup; rating then stores -1.
        PlayerPrefs.SetInt("menuOpened", 13);
        ToMenu();
        Assert.False(Active("RatePopup"));
        Relogin();
        Assert.True(Active("RatePopup"));
        Run("click Menu rate");
        Assert.Equal(-1, PlayerPrefs.GetInt("menuOpened"));
    }

    [Fact]
    public void TheOnlineCountFollowsTheCloud()
    {
        ToMenu();
        Assert.Equal("ONLINE:1", Text("NowOnline"));
        Run("join Bob", "wait 1");
        Assert.Equal("ONLINE:2", Text("NowOnline"));
    }

    [Fact]
    public void TopPlayersListsTheBestWithMyPlaceOrTheUpdateNotice()
    {
        ToMenu("Ann");
        Run("click Logout logout", "wait 0.2");
        Register("bob@example.com", "Bob");
        // 500 more sxc, saved for Bob, rank him above Ann and Cy.
        Hub.sxc += 500;
        Hub.updAsi();
        Run("click Logout logout", "wait 0.2");
        Register("cy@example.com", "Cy");
        Assert.Equal(new[] { "1. Bob", "2. Ann", "3. Cy" }, Host.Find("TopContent").transform.Cast<Transform>().Select(t => t.GetChild(0).GetComponent<Text>().text));
        // A fresh start with its third argument set and updateCounter at 2 shows the update screen
        // at its fourth part.
        Host.Start(null, null, true);
        PlayerPrefs.SetInt("updateCounter", 2);
        ToMenu();
        Assert.True(Active("UpdateScreen"));
        Assert.True(Active("UpdatePart4"));
    }

    [Fact]
    public void SettingsAreSavedAndApplied()
    {
        string prefs = System.IO.Path.GetTempFileName();
        Host.Start(null, prefs);
        ToMenu();
        // One graphics click from the default shows HIGH, sets quality level 4 and stores 2.
        Run("toggle MusicToggle off", "toggle SoundToggle off", "toggle VibrateToggle off", "click SettingsPanel graphicsClick", "click SettingsPanel Save");
        Assert.Equal("GRAPHICS        ◄  HIGH  ►", Text("GraphicsText"));
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.True(Hub.GetComponent<AudioSource>().mute);
        // Missing keys would read 1, so the zeros show each key was written.
        Assert.Equal(new[] { 0, 0, 0, 2 }, new[] { "music", "soundeffects", "vibrate", "graphics" }.Select(k => PlayerPrefs.GetInt(k, 1)));
        AudioSource ui = Host.Find("UIAudio").GetComponent<AudioSource>();
        // With sound effects off, opening a panel plays no UI one-shot.
        int played = ui.oneShots;
        Run("click Menu togglePanel 0");
        Assert.Equal(played, ui.oneShots);
        Host.Start(Hub.serverURL, prefs);
        Assert.False(Connect.music || Connect.soundeffects || Connect.vibrate);
        Assert.Equal(2, Connect.graphicsQ);
    }

    [Fact]
    public void APasswordChangesOnlyWithTheRightOldOne()
    {
        ToMenu();
        // A wrong old password is refused; the right one changes the password, and the new one
        // then logs in.
        Run("type OldPassword wrong", "type NewPassword secret", "click SettingsPanel savePasswordChange");
        Assert.Equal("Sorry, your old password is not correct.", Text("PopupText"));
        Run("type OldPassword pw", "click SettingsPanel savePasswordChange");
        Assert.Equal("Your Password Changed", Text("PopupTitle"));
        Relogin("secret");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void TheShopSellsShotsAndRentsTanksAndPowerCardsForCoins()
    {
        ToMenu();
        // Coin trace: 200 − 150 for ten type-1 shots (10 → 20) leaves 50. That is too few for the
        // 100-coin pack, so type 2 stays at 5 and the coins stay at 50.
        Run("click ShopPanel changeScreen 1", "click ShopPanel buyWeapon 1,150,10");
        Assert.Equal(20, Hub.weapons[1]);
        Assert.Equal("YOU HAVE 20 SHOT", Text("WeaponCount1"));
        Run("click ShopPanel buyWeapon 2,100,10");
        Assert.Equal(5, Hub.weapons[2]);
        Assert.Equal("Coins: 50", Text("CoinsText"));
        // Renting tank 2 for 7 days spends the last 50 coins, stores its UTC expiry as yyyyMMddHH
        // and puts the tank in use.
        Run("click ShopPanel changeScreen 2", "click ShopPanel buyTank 2,50,7");
        Assert.Equal(int.Parse(System.DateTime.UtcNow.AddDays(7).ToString("yyyyMMddHH")), Hub.tanks[2]);
        Assert.Equal(2, Hub.myTankType);
        Assert.True(Active("TankPreview2"));
        Assert.Equal("USED", Text("TankText2"));
        // With 0 coins the card is not bought and still says BUY; 20 added coins then buy the
        // 5-day one.
        Run("click ShopPanel changeScreen 3", "click ShopPanel buyPower 1,20,3");
        Assert.Equal(-1, Hub.myPowerCard);
        Assert.Equal("BUY", Text("PowerText1"));
        Hub.cns += 20;
        Run("click ShopPanel buyPower 1,20,5");
        Assert.Equal(int.Parse(System.DateTime.UtcNow.AddDays(5).ToString("yyyyMMddHH")), Hub.powers[1]);
        // The tank in use survives a relogin; once a different expiry for tank 2 is saved, the
        // next login falls back to tank 0.
        Relogin();
        Assert.Equal(0, Hub.cns - 27);
        Assert.Equal(2, Hub.myTankType);
        Hub.tanks[2] = 2000010100;
        Hub.updAsi();
        Relogin();
        Assert.Equal(0, Hub.myTankType);
    }

    [Fact]
    public void FriendsAreAddedByNicknameWithTheirStatusAndRoomToJoin()
    {
        // Bob registers first so that his nickname exists; Nobody and Cy are not added, which
        // leaves Bob alone on the list.
        ToMenu("Bob");
        Run("click Logout logout", "wait 0.2");
        ToMenu("Ann");
        Run("click Menu togglePanel 3", "click FriendsPanel showPopup AddFriendPopup", "type FriendNickname Nobody", "click FriendsPanel addFriend FriendNickname");
        Run("type FriendNickname Bob", "click FriendsPanel addFriend FriendNickname", "wait 0.2");
        Assert.Equal(new[] { "Bob" }, Hub.friends);
        Assert.Equal("Offline", Text("Status"));
        string url = Hub.serverURL;
        Hub.serverURL = "http://127.0.0.1:1/"; // no server: the request fails
        Run("type FriendNickname Cy", "click FriendsPanel addFriend FriendNickname", "wait 0.2");
        Hub.serverURL = url;
        Assert.Equal(new[] { "Bob" }, Hub.friends);
        // With Bob in room 4-9, he shows as online in it after 4 s, and tapping his entry offers
        // to join.
        Run("join Bob 4-9", "wait 4");
        Assert.Equal("Online, Inside 'Harbor' Room", Text("Status"));
        Assert.Equal("Online Friends:1", Text("OnlineFriends"));
        Run("click FI.4-9 click");
        Assert.Equal("Do you want to join Bob room?", Text("JoinBodyText"));
        // The join fails once Bob has left; after he comes back it loads level 6 with both players
        // in the room.
        Run("leave Bob", "click FriendsPanel joinBtn", "wait 0.2");
        Assert.Equal("Join Failed", Text("PopupTitle"));
        Run("join Bob 4-9", "click FriendsPanel joinBtn", "wait 0.5");
        Assert.Equal(6, Application.loadedLevel);
        Assert.Equal(2, PhotonNetwork.playerList.Length);
    }

    [Fact]
    public void LinkingFacebookImportsFacebookFriendsAndInvitesEarnCoins()
    {
        // Bob links id 200; Ann then links id 100 with 200 as a Facebook friend, which puts Bob in
        // her friends list.
        FacebookAccount.Id = "200";
        ToMenu("Bob");
        Run("click IFBBtn click", "wait 0.2", "click Logout logout", "wait 0.2");
        FacebookAccount.Id = "100";
        FacebookAccount.FriendIds = new[] { "200" };
        ToMenu("Ann");
        Run("click IFBBtn click", "wait 0.2");
        Assert.Equal(new[] { "Bob" }, Hub.friends);
        Assert.Equal("Bob", Host.Find("FI.").GetComponentInChildren<Text>().text);
        // After a Facebook login, inviting ids 300 and 301 raises Ann's 200 coins to 250.
        FacebookAccount.InviteeIds = new[] { "300", "301" };
        Host.Start(Hub.serverURL);
        PlayerPrefs.SetInt("training", 1);
        Run("click FBBtn click", "wait 0.2", "click InviteFBBtn click");
        Assert.Equal("Ann", Hub.nickname);
        Assert.Equal("Coins: 250", Text("CoinsText"));
    }

    [Fact]
    public void TheRoomBrowserCountsRoomsPerMapByModeAndJoinsOrCreates()
    {
        ToMenu();
        Run("click Menu togglePanel 1", "join Bob 4-1", "join Cy 4-2", "join Dan 7-1", "wait 0.1");
        Assert.Equal("ROOMS:2", Text("MapRooms4"));
        Assert.Equal("ROOMS:1", Text("MapRooms7"));
        // Two mode changes reach Team Death Match, where map 4 lists none of those rooms; a third
        // change leads to a mode in which map 4 joins one of them.
        Run("click CustemPanel changeGameType", "click CustemPanel changeGameType");
        Assert.Equal("Mode: ◄ Team Death Match ►", Text("GameTypeText"));
        Assert.Equal("ROOMS:0", Text("MapRooms4"));
        Run("click CustemPanel changeGameType", "click CustemPanel connectToMap 4", "wait 0.5");
        Assert.Equal(6, Application.loadedLevel);
        Assert.Equal(2, PhotonNetwork.playerList.Length);
        // Map 5 has no room yet, so a new one is made and the player is alone in it.
        Run("click ExitPanel exitBattle", "wait 0.5", "click CustemPanel connectToMap 5", "wait 0.5");
        Assert.Equal(7, Application.loadedLevel);
        Assert.Equal(0, Hub.nowGameType); // a room made in the "Any" mode is a free-for-all
        Assert.Single(PhotonNetwork.playerList);
    }

    [Fact]
    public void QuickGamesJoinARoomOfTheirModeOrCreateOne()
    {
        ToMenu();
        // Bob's team room 2-1 on map 2 is skipped by the single quick game, which creates a
        // free-for-all, and is joined by the team quick game.
        JoinAs("Bob", "2-1", 2, 1, 0);
        Run("click QuickGame qucikSingle", "wait 0.5");
        Assert.Equal(0, Hub.nowGameType);
        Assert.Single(PhotonNetwork.playerList);
        Run("click ExitPanel exitBattle", "wait 0.5", "click QuickGame quickTeam", "wait 0.5");
        Assert.Equal("2-1", PhotonNetwork.room.name);
        Assert.Equal(1, Hub.nowGameType);
    }

    [Fact]
    public void TheLevelLockShowsBelowLevelTwoAndThePreviewTurnsAroundTheTank()
    {
        ToMenu();
        // A new player sees the lock; 100 more sxc, saved and reloaded, remove it and move the
        // preview camera.
        Assert.True(Active("LevelLock"));
        Vector3 before = Host.Find("PreviewCamera").transform.position;
        Hub.sxc += 100;
        Hub.updAsi();
        Relogin();
        Assert.False(Active("LevelLock"));
        Assert.NotEqual(before, Host.Find("PreviewCamera").transform.position);
    }
}
