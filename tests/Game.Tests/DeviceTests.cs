/*
 * Checks device services against a scripted host that records platform calls. The tests cover
 * weekly reminder scheduling, back-key routing through the loader, the rater and the back-action
 * stack, screen-aspect bands and per-aspect layout, menu extras, and ball shadows. Tests that
 * change the shared screen size put back 1280 by 720 before leaving. Private members are reached
 * through reflection where no public entry exists.
 */
using System;
using System.Linq;
using System.Reflection;
using MIVEFEN.Rater.Standard;
using UnityEngine;
using Xunit;

public class DeviceTests
{
    [Fact]
    public void FourWeeklyRemindersAtFiveOnFridaySaturdaySundayAndWednesday()
    {
        TestGame.Open(TestGame.NewPrefs());
        TestGame.Do("wait 1");
        var calls = Host.Calls.Where(c => c.StartsWith("currentActivity.")).ToList();
        Assert.Equal("currentActivity.RemoveAllNotifications(True)", calls[0]);
        DayOfWeek[] days = { DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Wednesday };
        for (int id = 0; id < 4; id++)
        {
            // Each call is read as "Name(id, fireMillis, repeatMillis)": take the text between the
            // parentheses, then split it on comma and space.
            string[] args = calls[id + 1].Split('(', ')')[1].Split(", ");
            Assert.Equal(id.ToString(), args[0]);
            DateTime fire = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(args[1])).LocalDateTime;
            Assert.Equal(days[id], fire.DayOfWeek);
            Assert.Equal(new TimeSpan(17, 0, 0), fire.TimeOfDay);
            // The fire time must be at least four hours away, so a slot closer than that has to
            // fall in the following week.
            Assert.InRange((fire - DateTime.Now).TotalHours, 4, 7 * 24 + 4);
            // 604800000 ms is 7 × 24 × 3600 × 1000, a weekly repeat.
            Assert.Equal("604800000", args[2]);
        }
    }

    [Fact]
    public void BackKeyWaitsForTheLoaderAndGoesToTheRaterWhileItIsOpen()
    {
        TestGame.Open(TestGame.NewPrefs());
        TestGame.Do("wait 1");
        // While the loader is still up, the back key opens no popup.
        Assert.DoesNotContain("popup:", TestGame.Do("key escape"));
        TestGame.Do("click accept");
        TestGame.Do("wait 1");

        // ShowRaterWindow is private, so it is invoked by reflection on the singleton to open the
        // rater without winning a game.
        typeof(StandardRater).GetMethod("ShowRaterWindow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(StandardRater.Instance, null);
        string screen = TestGame.Do("key escape");
        Assert.DoesNotContain("raterText", screen);
        Assert.DoesNotContain("popup:", screen);
        // With the rater closed, the same key reaches the normal confirm popup.
        Assert.Contains("popup: confirm", TestGame.Do("key escape"));
    }

    [Fact]
    public void ContextMenuBackActionsRunTheLastRegisteredFirst()
    {
        TestGame.ToMenu();
        var test = new GameObject("testback").AddComponent<testbackOne>();
        void Item(string name) => typeof(testbackOne).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
            .Single(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == name).Invoke(test, null);
        var actions = (System.Collections.Generic.IList<Action>)typeof(BackActionController).GetField("backActions", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        Item("Register one");
        Item("Register two");
        Item("Register three");
        Item("Register two");
        // Registering two again keeps one entry in its old place; moving it to the front would
        // give Two, Three, One.
        Assert.Equal(new[] { "ActionThree", "ActionTwo", "ActionOne" }, actions.Select(a => a.Method.Name));
        Item("UnRegister three");
        Assert.Equal("ActionTwo", actions[0].Method.Name);
        Assert.True(BackActionController.BackAction());
        Item("UnRegister two");
        Item("UnRegister one");
        // BackAction returns true while any action is registered and false once the list is empty.
        Assert.False(BackActionController.BackAction());
    }

    [Fact]
    public void AspectBands()
    {
        var cached = typeof(Device).GetField("screenAspect", BindingFlags.NonPublic | BindingFlags.Static);
        ScreenRatio Aspect(int w, int h)
        {
            Host.SetScreen(w, h);
            // ScreenAspect caches its result, so the cache is reset to RatioUnset before each read
            // to force a fresh calculation from the new size.
            cached.SetValue(null, ScreenRatio.RatioUnset);
            return Device.ScreenAspect;
        }
        Assert.Equal(ScreenRatio.Ratio43, Aspect(1024, 768));
        Assert.Equal(ScreenRatio.Ratio32, Aspect(960, 640));
        Assert.Equal(ScreenRatio.Ratio1610, Aspect(1280, 800));
        // Portrait 720 by 1280 still reads as 16:9, so orientation does not matter; the square
        // screen on the next line falls into the 4:3 band.
        Assert.Equal(ScreenRatio.Ratio169, Aspect(720, 1280));
        Assert.Equal(ScreenRatio.Ratio43, Aspect(1000, 1000));
        Host.SetScreen(1280, 720);
    }

    [Fact]
    public void LayoutRunsOnSixteenNineAndScalesOnFourThree()
    {
        TestGame.ToMenu();
        Transform main = GameObject.Find("main").transform;
        Assert.Equal(540, main.Find("coins").position.x, 3);
        Assert.Equal(480, main.Find("coinIcon").position.x, 3);
        Assert.Equal(main.Find("coins").position.y, main.Find("coinIcon").position.y, 3);
        Assert.Equal(0.8f, main.Find("name").localScale.x, 3);
        Assert.Equal(-280, main.Find("tutorial").localPosition.y, 3);
        Assert.Equal(1, main.localScale.x);

        // On a scaled object the collider is resized in its own units; a move finishes its run.
        var scaled = new GameObject("scaled");
        scaled.transform.localScale = new Vector3(2, 2, 2);
        scaled.AddComponent<BoxCollider>();
        var resize = scaled.AddComponent<MIVEFEN.Helpers.Resize>();
        resize.percentage = 50;
        resize.target = MIVEFEN.Helpers.LayoutTemplate.ETarget.boxCollider;
        scaled.AddComponent<MIVEFEN.Helpers.Move>().destroyIfDone = true;
        Host.RunFrames(2);
        // The default collider size of 1 at 50 percent becomes 0.5 in local units, even though the
        // object is scaled by 2.
        Assert.Equal(0.5f, scaled.GetComponent<BoxCollider>().size.x, 3);
        Assert.Null(scaled.GetComponent<MIVEFEN.Helpers.Move>());

        Host.SetScreen(1024, 768);
        try
        {
            TestGame.ToMenu();
            main = GameObject.Find("main").transform;
            Assert.Equal(0.78f, main.localScale.x, 3);
            Assert.Equal(400, main.Find("coins").localPosition.x, 3);
            Assert.Equal(1, main.Find("name").localScale.x);
            // On 4:3, main is scaled to 0.78 and the tutorial's offset is divided by it: -300 + 20
            // / 0.78 ≈ -274.36.
            Assert.Equal(-300 + 20 / 0.78f, main.Find("tutorial").localPosition.y, 3);
        }
        finally { Host.SetScreen(1280, 720); }
    }

    [Fact]
    public void LeaderboardCameraToggleAndTheBackdrop()
    {
        TestGame.ToMenu();
        TestGame.Do("click leaderboard");
        Assert.Contains("currentActivity.ShowBoard()", Host.Calls);

        var table = UnityEngine.Object.FindObjectOfType<RandomTable>();
        int cloth = Array.IndexOf(table.tableTextures, table.tabletex.sharedMaterial.mainTexture);
        // Each cloth has a matching floor. Cloth indices 0 to 3 map to floors 0, 1, 2 and 1, so
        // cloth 3 shares floor 1 with cloth 1.
        Assert.Equal(table.floorTextures[new[] { 0, 1, 2, 1 }[cloth]], table.floortex.sharedMaterial.mainTexture);
        var carousel = UnityEngine.Object.FindObjectOfType<carousel>().transform;
        float angle = carousel.eulerAngles.z;
        Host.RunSeconds(1);
        // Adding 360 before the modulo keeps the turn positive when the angle wraps past zero. One
        // second should turn the carousel 45 degrees.
        Assert.Equal(45, (carousel.eulerAngles.z - angle + 360) % 360, 0);
        var wink = UnityEngine.Object.FindObjectOfType<Wink>().renderer;
        // Sampling 400 single frames should catch the renderer both on and off, which gives
        // exactly two distinct values.
        var seen = Enumerable.Range(0, 400).Select(i => { Host.RunFrames(1); return wink.enabled; }).Distinct().Count();
        Assert.Equal(2, seen);

        TestGame.Do("click twoPlayers");
        TestGame.Do("click camera3D");
        Assert.True(GameMenu.instance.is3D);
        TestGame.Do("click camera3D");
        Assert.False(GameMenu.instance.is3D);
    }

    [Fact]
    public void ShadowsFollowTheBallsAndHideForPottedOnes()
    {
        TestGame.ToMenu();
        TestGame.Do("click twoPlayers");
        TestGame.Do("wait 0.5");
        Transform ball3 = GameObject.Find("ball3").transform;
        Transform shadow = ball3.parent.Find("shadow");
        Assert.Equal(ball3.localPosition, shadow.localPosition);
        TestGame.Do("pot 3 1");
        // Potting a ball deactivates its shadow object, while the cue ball's shadow only has its
        // renderer switched off.
        Assert.False(shadow.gameObject.activeSelf);

        TestGame.Do("pot 0 1");
        var cueShadow = GameObject.Find("ball0").transform.parent.Find("shadow").GetComponentInChildren<Renderer>();
        Assert.False(cueShadow.enabled);

        InterfaceManager.HideProfiles();
        InterfaceManager.HidePrize();
        InterfaceManager.HideProfiles(); // a second time, with the profiles already hidden
        InterfaceManager.HidePrize();
        Assert.Null(GameObject.Find("playerProfile"));
        Assert.Null(GameObject.Find("prizeShots"));
    }
}
