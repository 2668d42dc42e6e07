/*
 * Checks that GMscript.HasExpired is false under the start config and true once Config.expires is
 * a day past.
 */
using System;
using Xunit;

public class ExpiryTests : DataFolder
{
    [Fact]
    public void TableRefusesToStartPastTheExpiryDate()
    {
        Config.InitConfig();
        GMscript gm = new UnityEngine.GameObject("GM").AddComponent<GMscript>();
        Assert.False(gm.HasExpired());

        Config.expires = DateTime.Now.AddDays(-1);
        Assert.True(gm.HasExpired());
    }
}
