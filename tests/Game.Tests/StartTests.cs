/*
 * Covers start-up routing and the login screen. With no saved name, Start opens Login; after
 * LoginAs, a second Start goes straight to the menu. A saved version that differs from the current
 * one makes the next Start clear the files folder except uk.m and return to Login, with the
 * version reset to 1.0. LoginTests checks that an empty name and a Facebook login that never logs
 * in both leave Login loaded.
 */
using System.IO;
using Xunit;

public class StartTests : GameRun
{
    [Fact]
    public void FirstRunOpensLoginAndASavedNameOpensTheMenu()
    {
        Start();
        Assert.True(SceneLoaded("Login"));

        LoginAs("Alice");
        Assert.True(SceneLoaded("menu"));

        Start();
        Assert.True(SceneLoaded("menu"));
        Assert.Equal("Alice", Config.serial.get_level().userName);
    }

    [Fact]
    public void ChangedVersionWipesSavedFilesButTheKey()
    {
        Start();
        LoginAs("Alice");
        string key = File.ReadAllText(Path.Combine(Config.FILES_PATH, "uk.m"));
        File.WriteAllText(Path.Combine(Config.FILES_PATH, "other.txt"), "x");
        // Saving a version other than 1.0 makes the next Start treat the files as coming from
        // another version.
        Config.serial.get_settings().version = "0.9";
        Config.serial.save();

        Start();
        Assert.True(SceneLoaded("Login"));
        Assert.False(File.Exists(Path.Combine(Config.FILES_PATH, "other.txt")));
        Assert.Equal(key, File.ReadAllText(Path.Combine(Config.FILES_PATH, "uk.m")));
        Assert.Equal("1.0", Config.serial.get_settings().version);
    }
}

public class LoginTests : GameRun
{
    [Fact]
    public void AnEmptyNameDoesNothing()
    {
        Start();
        Do("frames 2");
        // The Next button stays hidden while the name is empty; the click below calls the handler
        // anyway.
        Assert.False(UnityEngine.GameObject.Find("Canvas/Next").activeSelf);
        Do("call Canvas LoginScript.OnNextClick", "frames 5");
        Assert.True(SceneLoaded("Login"));
        Assert.False(SceneLoaded("menu"));
    }

    [Fact]
    public void FacebookLoginComesBackNotLoggedInAndTheScreenStaysUsable()
    {
        Start();
        Do("call Canvas LoginScript.OnFBClick", "frames 10");
        Assert.False(Facebook.Unity.FB.IsLoggedIn);
        Assert.True(SceneLoaded("Login"));

        LoginAs("Bob");
        Assert.True(SceneLoaded("menu"));
    }
}
