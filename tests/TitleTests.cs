/*
 * Tests for the title scene and the shared singleton base. Boot ends on the title with a
 * screenshot taken. The sound toggle drives the mixer's MasterVolume between 0 and -80 and saves
 * its state. Link buttons open pages or share, the apps web view's insets scale with screen
 * height, and the camera rect puts bars on screens taller or wider than 640x1136.
 */
using UnityEngine;
using UnityEngine.UI;
using Welletec.Singleton;
using Xunit;

public class TitleTests
{
    static float Volume()
    {
        float volume;
        // Also asserts that the mixer exposes the MasterVolume parameter.
        Assert.True(BGMManager.InstanceBGMManager._audioMixer.GetFloat("MasterVolume", out volume));
        return volume;
    }

    [Fact]
    public void BootFadesIntoTheTitleWhichTakesAScreenshot()
    {
        using (Play p = new Play())
        {
            Assert.Equal("TitleScene", Host.SceneName);
            Assert.Contains("screenshot: SS.png", p.Output);
            string shown = p.Do("show");
            Assert.Contains("Canvas/SoundToggle  toggle on", shown);
            Assert.Contains("Canvas/AppsOpenButton", shown);
            Assert.Equal(0, Host.ErrorCount);
        }
    }

    [Fact]
    public void SoundToggleMutesAndTheNextStartStaysMuted()
    {
        using (Play p = new Play())
        {
            Assert.Equal("True", p.Saved(DataKey.BOOL_IS_SOUND_ON));
            Assert.Equal(0f, Volume());
            p.Do("click SoundToggle");
            Assert.Equal(-80f, Volume());
            Assert.Equal("False", p.Saved(DataKey.BOOL_IS_SOUND_ON));
            // A restart reads the saved flag, so both the toggle and the volume come back muted.
            p.Start();
            Assert.False(Play.Find("SoundToggle").GetComponent<Toggle>().isOn);
            Assert.Equal(-80f, Volume());
        }
    }

    [Fact]
    public void LinkButtonsOpenPagesAndShare()
    {
        using (Play p = new Play())
        {
            Assert.Contains("open URL: http://www.publisher.example/library/?hot=1", p.Do("click RankingButton"));
            Assert.Contains("open URL: http://www.publisher.example/library/?hot=1", p.Do("click AppsButton"));
            Assert.Contains("share: #激斗！陀螺竞技场# 你能战胜我吗？快来向我挑战吧！@示例工作室 http://www.publisher.example/library/10629/", p.Do("click FacebookButton"));
            Assert.Contains("http://www.publisher.example/library/10629/", p.Do("click TwitterButton"));
        }
    }

    [Fact]
    public void AppsWebViewInsetsScaleWithTheScreen()
    {
        using (Play p = new Play())
        {
            Assert.Contains("apps_android.html (insets top 80, left 0, bottom 100, right 0) visible: True", p.Do("click AppsOpenButton"));
            Assert.Contains("visible: False", p.Do("click AppsCloseButton"));
            // Doubling the screen height from 1136 to 2272 doubles both insets, 80 to 160 and 100
            // to 200.
            Assert.Contains("(insets top 160, left 0, bottom 200, right 0) visible: True", p.Do("screen 1280 2272", "load TitleScene", "click AppsOpenButton"));
        }
    }

    [Fact]
    public void CameraAspectBarsTallScreensTopAndBottomAndWideOnesAtTheSides()
    {
        using (Play p = new Play())
        {
            // 1125/2436 ≈ 0.462 against 640/1136 ≈ 0.563 gives a height of about 0.82, centred by
            // the y offset.
            p.Do("screen 1125 2436", "load TitleScene");
            Rect tall = Camera.main.rect;
            Assert.Equal(0.82f, tall.height, 2);
            Assert.Equal((1 - tall.height) / 2, tall.y, 4);
            Assert.Contains("height:0.82", p.Do("show \"Main Camera\""));
            // 1280/1136 ≈ 1.127 is twice 0.563, so the width is halved to 0.5 and offset by 0.25
            // on each side.
            p.Do("screen 1280 1136", "load TitleScene");
            Assert.Equal(0.5f, Camera.main.rect.width, 4);
            Assert.Equal(0.25f, Camera.main.rect.x, 4);
        }
    }

    /// <summary>
    /// Has only a private constructor, so the base must build it without a public constructor. The
    /// static count records each creation.
    /// </summary>
    class Counter : Singleton<Counter>
    {
        public static int Inits;

        private Counter()
        {
        }

        public override void OnSingletonInit()
        {
            Inits++;
        }
    }

    [Fact]
    public void SingletonInstanceBuildsANonPublicCtorTypeOnceUntilDisposed()
    {
        Counter first = Counter.Instance;
        Assert.Same(first, Counter.Instance);
        Assert.Equal(1, Counter.Inits);
        first.Dispose();
        // After Dispose the next Instance builds and initialises a new object, so the count goes
        // to 2.
        Assert.NotSame(first, Counter.Instance);
        Assert.Equal(2, Counter.Inits);
    }
}
