/*
 * Runs the login scene through host commands and checks each way into the game: registration,
 * email login, saved login, password reminder, guest, Facebook, first-run training and logout.
 * Most tests register first and then restart the host with Hub.serverURL, so a fresh game reaches
 * the same server and the account is still there. Setting the "training" pref to 1 before a login
 * sends it to the menu, level 1; without it the training scene, level 17, opens.
 */
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void WrongPasswordFailsAndABadEmailIsMarkedWithoutARequest()
    {
        Register("ann@example.com", "Ann");
        Host.Start(Hub.serverURL);
        // ann@example is refused before any request is made, so no popup opens and the field's
        // normal colour becomes (1, .8, .8).
        Run("type Email ann@example", "click LoginPanel login");
        Assert.False(Active("Popup"));
        Assert.Equal(new Color(1, .8f, .8f), Host.Find("Email").GetComponent<InputField>().colors.normalColor);
        Run("type Email ann@example.info", "click LoginPanel login");
        Assert.True(Active("Popup")); // a four-letter domain is sent
        Run("type Email ann@example.com", "type Password nope", "click LoginPanel login");
        Assert.Equal("Login Failed", Text("PopupTitle"));
        Assert.Equal(0, Application.loadedLevel);
        // Login is clicked again right after the hide, and 0.5 s later the new popup must still
        // show.
        Run("click PopupOK hide", "click LoginPanel login", "wait 0.5");
        Assert.True(Active("Popup")); // shown again while still hiding, it stays
    }

    [Fact]
    public void ASavedLoginLogsInOnTheNextStart()
    {
        // Both starts share a temp prefs file, so the second start reads the login that the first
        // one saved.
        string prefs = Path.GetTempFileName();
        Host.Start(null, prefs);
        PlayerPrefs.SetInt("training", 1);
        Register("ann@example.com", "Ann");
        Host.Start(Hub.serverURL, prefs);
        // Nothing is typed: the saved login alone must reach the menu with Ann's nickname and her
        // 200 starting coins.
        Run("wait 0.3");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Ann", Text("Nickname"));
        Assert.Equal("Coins: 200", Text("CoinsText"));
    }

    [Fact]
    public void RegisteringATakenNicknameOrEmailIsRefused()
    {
        Register("ann@example.com", "Ann");
        Host.Start(Hub.serverURL);
        // A reused nickname and then a reused email are each refused, each with its own message.
        Register("other@example.com", "Ann");
        Assert.Equal("Sorry, this nickname is taken by another user, just try another one ;)", Text("PopupText"));
        Register("ann@example.com", "Bob");
        Assert.Equal("Register Failed", Text("PopupTitle"));
        Assert.StartsWith("Sorry, this email is registered", Text("PopupText"));
    }

    [Fact]
    public void AForgottenPasswordIsSentOnlyForAKnownEmail()
    {
        // Before Ann registers the reminder fails; afterwards the same form sends her key.
        Run("click LoginPanel showPanel ForgetPanel", "type ForgetEmail who@example.com", "click ForgetPanel forget");
        Assert.Equal("Forget Failed", Text("PopupTitle"));
        Register("ann@example.com", "Ann");
        Host.Start(Hub.serverURL);
        Run("click LoginPanel showPanel ForgetPanel", "type ForgetEmail ann@example.com", "click ForgetPanel forget");
        Assert.StartsWith("Your key has just been sent", Text("PopupText"));
    }

    [Fact]
    public void AGuestPlaysWithoutFriendsOrShop()
    {
        PlayerPrefs.SetInt("training", 1);
        // A guest gets a Guest_ name, a disabled friends button and no coins box.
        Run("click GuestBtn guestLogin", "wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.StartsWith("Guest_", Text("Nickname"));
        Assert.False(Host.Find("FriendsZoneBtn").GetComponent<Button>().interactable);
        Assert.False(Active("CoinsBox"));
    }

    [Fact]
    public void FacebookLoginAsksANewAccountForANicknameAndLogsAKnownOneStraightIn()
    {
        Register("ann@example.com", "Ann");
        Host.Start(Hub.serverURL);
        PlayerPrefs.SetInt("training", 1);
        // A Facebook account with no game account yet must pick a nickname first.
        Run("click FBBtn click");
        Assert.True(Active("NicknamePopup"));
        Run("type FBNickname Ann", "click FBBtn addFacebook", "wait 0.5");
        Assert.True(Active("NicknamePopup")); // a taken nickname asks again
        Run("type FBNickname Fay", "click FBBtn addFacebook", "wait 0.2");
        Assert.Equal("Fay", Text("Nickname"));
        Host.Start(Hub.serverURL);
        PlayerPrefs.SetInt("training", 1);
        Run("click FBBtn click", "wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(FacebookAccount.Email, Hub.email);
        // The email is put back right after the click, so later tests find it set; without it, the
        // login must still reach Fay's account.
        string email = FacebookAccount.Email;
        FacebookAccount.Email = null; // the email permission declined
        Host.Start(Hub.serverURL);
        PlayerPrefs.SetInt("training", 1);
        Run("click FBBtn click", "wait 0.2");
        FacebookAccount.Email = email;
        Assert.Equal("Fay", Hub.nickname);
    }

    [Fact]
    public void TheFirstLoginTrainsWithPopupsAndDummiesThenExitsToLogin()
    {
        Register("ann@example.com", "Ann");
        Run("wait 1");
        Assert.Equal(17, Application.loadedLevel);
        Assert.True(Active("MovePopup"));
        // Reaching z = -9 shows the fire popup; the loop then taps whichever dummy is left, at
        // most 30 times, until Dummy-2 and Dummy-3 are both gone.
        DriveTo(new Vector3(0, 0, -9));
        Assert.True(Active("FirePopup"));
        DriveTo(new Vector3(0, 0, -3));
        for (int i = 0; i < 30 && (GameObject.Find("Dummy-2") || GameObject.Find("Dummy-3")); i++)
            Run(TapAt(GameObject.Find("Dummy-2") ?? GameObject.Find("Dummy-3")), "wait 0.5");
        Run("wait 2");
        Assert.True(Active("ChangeWeaponPopup"));
        Assert.True(Active("ExitTrainingPopup"));
        Host.Find("ExitTrainingPopup").SendMessage("exitBattle");
        // One engine step lets the exit to the login scene happen before the check.
        Engine.Step();
        Assert.Equal(0, Application.loadedLevel);
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel); // the saved login goes on to the menu
        Assert.False(PhotonNetwork.offlineMode);
    }

    [Fact]
    public void LoggingOutReturnsToTheLoginSceneAndForgetsTheSavedLogin()
    {
        ToMenu();
        // Logout goes to level 0 with no players counted and clears the saved email.
        Run("click Logout logout", "wait 0.2");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(0, PhotonNetwork.countOfPlayers);
        Assert.Equal("", PlayerPrefs.GetString("email"));
    }
}
