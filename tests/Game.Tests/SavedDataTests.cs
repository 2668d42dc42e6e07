/*
 * Checks that settings, level data and purchases written through Config.serial are read back after
 * Config.InitConfig resets the state, and that data.gm and hs.gm exist under ObdeTec in the data
 * folder.
 */
using System.IO;
using Xunit;

public class SavedDataTests : DataFolder
{
    [Fact]
    public void SettingsLevelAndPurchasesSurviveARestart()
    {
        Config.InitConfig();
        Config.serial.get_settings().soundOn = false;
        Config.serial.get_level().userName = "Dana";
        Config.serial.get_level().XmlScore = 42;
        Config.serial.save();
        // Purchases are written by their own serilize call, apart from save.
        Config.serial.get_purchases().itemsIds.Add("full.package1");
        Config.serial.get_purchases().serilize();

        Config.InitConfig();   // a restart: init.Start runs InitConfig, then loads data.gm
        Config.serial.load();

        Assert.True(File.Exists(Path.Combine(Dir, "ObdeTec", "data.gm")));
        Assert.True(File.Exists(Path.Combine(Dir, "ObdeTec", "hs.gm")));
        Assert.False(Config.serial.get_settings().soundOn);
        Assert.Equal("Dana", Config.serial.get_userName());
        Assert.Equal(42, Config.serial.get_level().XmlScore);
        Assert.Equal(new[] { "full.package1" }, Config.serial.get_purchases().itemsIds);
    }
}
