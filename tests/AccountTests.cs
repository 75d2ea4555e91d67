/*
 * Runs the account flow against an AccountServer that each test starts on a free loopback port:
 * sign-up, sign-in, checks on short names and passwords, a wrong password, stored credentials, an
 * offline start, and saving the wallet to the server after a suspension purchase. Each test drives
 * the scene through Program.Load and the sign window's input fields. Stop clears the scene between
 * loads but keeps PlayerPrefs, so a later load sees what an earlier one stored. Tests that need an
 * explicit sign-in on the next load delete PlayerPrefs first.
 */
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;
using Xunit;

public class AccountTests : SceneTest
{
    readonly AccountServer server;

    public AccountTests()
    {
        // Port 0 lets the system pick a free port; the listener is stopped at once so that
        // AccountServer.Start can bind the same port, and Program.ServerUrl points the game at it.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Program.ServerUrl = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        server = AccountServer.Start(Program.ServerUrl);
    }

    public override void Dispose()
    {
        // Stops this test's server, so every test works with its own empty Accounts and Saves.
        server.Stop();
    }

    /// <summary>
    /// Fills the two input fields first, because SignIn and SignUp are called with no arguments;
    /// passing false means a sign-up.
    /// </summary>
    static void Sign(bool signin, string user, string password)
    {
        Get<InputField>("UsernameInput").text = user;
        Get<InputField>("PasswordInput").text = password;
        if (signin)
        {
            UsernameWindow.instance.SignIn();
        }
        else
        {
            UsernameWindow.instance.SignUp();
        }
    }

    [Fact]
    public void SignUpThenSignInShowTheMenus()
    {
        Program.Load();
        Sign(false, "driver", "secret1");
        Assert.True(UsernameWindow.instance.logged);
        Assert.Equal("secret1", server.Accounts["driver"]);
        // Without DeleteAll the stored credentials would sign in by themselves, as the
        // stored-credentials test shows, and the explicit sign-in would prove nothing.
        Stop();
        PlayerPrefs.DeleteAll();
        Program.Load();
        Sign(true, "driver", "secret1");
        Assert.True(UsernameWindow.instance.logged);
        Assert.Equal("driver", Get<Text>("UserText").text);
        Assert.Equal("driver", Get<RtlText>("ProfileName").BaseText);
        Assert.True(Program.Find("MainMenu").activeSelf);
        Assert.False(Program.Find("SignWindow").activeSelf);
    }

    [Fact]
    public void ShortNameOrPasswordShowsAnErrorAndSendsNothing()
    {
        Program.Load();
        Sign(false, "abc", "secret1");
        // A three-letter name and a five-character password are each rejected with a non-empty
        // message, the two messages differ, and no account reaches the server.
        string nameError = Get<RtlText>("ErrorText").BaseText;
        Sign(false, "abcd", "12345");
        Assert.NotEqual("", nameError);
        Assert.NotEqual(nameError, Get<RtlText>("ErrorText").BaseText);
        Assert.Empty(server.Accounts);
    }

    [Fact]
    public void WrongPasswordFailsAndShowsTheAnswer()
    {
        Program.Load();
        Sign(false, "driver", "secret1");
        Stop();
        PlayerPrefs.DeleteAll();
        Program.Load();
        Sign(true, "driver", "secret2");
        Assert.False(UsernameWindow.instance.logged);
        Assert.Equal("wrong username or password", Get<RtlText>("ErrorText").BaseText);
    }

    [Fact]
    public void StoredCredentialsSignInByThemselvesAndASceneLoadKeepsTheWindow()
    {
        Program.Load();
        Sign(false, "driver", "secret1");
        Stop();
        // PlayerPrefs are kept here, so this load signs in with no call to Sign.
        Program.Load();
        UsernameWindow window = UsernameWindow.instance;
        Assert.True(window.logged);
        Assert.Equal("driver", Get<Text>("UserText").text);
        // A third load without Stop leaves the existing window in place: the instance stays the
        // same, only one Account object remains, and changeVehicle points at this scene's
        // Showroom.
        Program.Load();
        Assert.Same(window, UsernameWindow.instance);
        Assert.Single(GameObject.Scene, o => o.name == "Account");
        Assert.Same(Get<CarShowroom>("Showroom"), window.changeVehicle);
        Assert.True(Program.Find("MainMenu").activeSelf);
    }

    [Fact]
    public void OfflineStartUsesTheStoredNameOrTheDeviceName()
    {
        // With no network the device name becomes the user name, the profile button is disabled,
        // and the main menu opens without the sign window.
        Application.internetReachability = NetworkReachability.NotReachable;
        Program.Load();
        Assert.Equal(SystemInfo.deviceName, UsernameWindow.instance._username);
        Assert.False(Get<Button>("ProfileButton").interactable);
        Assert.True(Program.Find("MainMenu").activeSelf);
        Assert.False(Program.Find("SignWindow").activeSelf);
        Stop();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Program.Load();
        Sign(false, "driver", "secret1");
        Stop();
        // Offline after a sign-up, the stored name is used, but logged stays false.
        Application.internetReachability = NetworkReachability.NotReachable;
        Program.Load();
        Assert.Equal("driver", UsernameWindow.instance._username);
        Assert.False(UsernameWindow.instance.logged);
    }

    [Fact]
    public void SuspensionPurchaseSavesTheWalletInTheCloudOnlyWhenSignedIn()
    {
        Program.Load();
        SuspensionController suspension = Get<SuspensionController>("Suspension");
        suspension.BackupValues();
        // Buying before anyone signs in writes nothing to the server.
        suspension.OnChangeSlider(0.5f);
        suspension.BuySuspensions();
        Assert.Empty(server.Saves);
        Sign(false, "driver", "secret1");
        // The purchase costs 20 coins, so 40 leaves 20 in the saved JSON; the server keeps the
        // save compressed, and Decompress turns it back into text.
        Get<CarShowroom>("Showroom").Coins = 40;
        suspension.OnChangeSlider(0.6f);
        suspension.BuySuspensions();
        Assert.Equal("{\"Coins\":20,\"SelectedCar\":0,\"CarUnlocked\":[true,false]}", UsernameWindow.Decompress(server.Saves["driver"]));
        Assert.False(UsernameWindow.instance.saving);
    }
}
