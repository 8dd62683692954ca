/*
 * Checks that a fresh start opens the main menu without logging errors.
 */
using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void Start_opens_the_menu()
    {
        TestGame.Start();
        Assert.True(TestGame.IsOpen("MainUI"));
        // Start wipes saved progress, so this is the fresh-install label.
        Assert.Equal("第1关", TestGame.Text("MainUI/progressItem/mTextLv"));
        Assert.Empty(Host.Errors);
    }
}
