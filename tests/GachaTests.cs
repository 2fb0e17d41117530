/*
 * Tests for the gacha scene. A draw costs 500 points and the button only works at or above that.
 * The result appears about a second after the handle is pulled. A new part is saved as owned at
 * plus 0, and an owned one gains a plus level up to 99. The last test calls the weighted Choose
 * directly, with no scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GachaTests
{
    [Fact]
    public void GachaButtonWorksOnlyWhenThePointsReachTheCost()
    {
        using (Play p = new Play("CurrentBattlePoint\t1234567"))
        {
            p.Do("load GachaScene");
            Assert.Equal("500", Play.Text("Canvas_UI/CostText"));
            Assert.Equal("1,234,567", Play.Text("Canvas_UI/PointText"));
            Assert.True(Play.Find("GachaButton").GetComponent<UnityEngine.UI.Button>().interactable);
        }
        // 499 is one point under the cost, so the click is refused and no result appears.
        using (Play p = new Play("CurrentBattlePoint\t499"))
        {
            Assert.Contains("GachaButton is not interactable", p.Do("load GachaScene", "click GachaButton", "wait 1.1"));
            Assert.Null(Play.Find("GachaResultCanvas(Clone)"));
        }
    }

    [Fact]
    public void DrawingAfterTheHandleSavesANewPartAndTakesTheCost()
    {
        using (Play p = new Play("CurrentBattlePoint\t600"))
        {
            p.Do("load GachaScene", "click BodyTab", "click GachaButton");
            // Right after the click the handle is still turning, so no result is shown yet.
            Assert.Null(Play.Find("GachaResultCanvas(Clone)"));
            p.Do("wait 1");
            Transform drawn = Play.Find("BodyPosition").transform.Cast<Transform>().Single();
            PartsStats part = drawn.GetComponent<PartsStats>();
            Assert.Equal(part._name, Play.Text("GachaResultCanvas(Clone)/Result"));
            // The part is marked owned at plus 0, and 600 - 500 leaves 100 points.
            Assert.Equal(new[] { "True", "0", "100" }, new[] { p.Saved(part._partsID), p.Saved(part._partsID + "_Plus"), p.Saved(DataKey.LONG_CURRENT_BATTLEPOINT) });
            Assert.Equal("100", Play.Text("Canvas_UI/PointText"));
            // 100 points is under the 500 cost, so the button turns off.
            Assert.False(Play.Find("GachaButton").GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.Null(Play.Find("Guard"));
            p.Do("load CustomizeScene", "click BodyButton");
            Assert.Contains("image thumb_" + part._partsID, p.Do("show Canvas_UI/PartsScroll/Content"));
        }
    }

    [Fact]
    public void DrawingAnOwnedPartRaisesItsPlusUpTo99()
    {
        // Each seeded shaft is at 98 or 99: one more level makes 99, and 99 stays at 99. Either
        // way the result reads +99.
        using (Play p = new Play("CurrentBattlePoint\t500", "testshaft\tTrue", "testshaft_Plus\t98", "shaft_sharp\tTrue", "shaft_sharp_Plus\t99", "shaft_flat\tTrue", "shaft_flat_Plus\t98"))
        {
            p.Do("load GachaScene", "click ShaftTab", "click GachaButton", "wait 1");
            PartsStats part = Play.Find("ShaftPosition").transform.Cast<Transform>().Single().GetComponent<PartsStats>();
            Assert.Equal(part._name + "+99", Play.Text("GachaResultCanvas(Clone)/Result"));
            Assert.Equal("99", p.Saved(part._partsID + "_Plus"));
        }
    }

    [Fact]
    public void CloseRemovesTheShownPartAndTheResult()
    {
        using (Play p = new Play("CurrentBattlePoint\t500"))
        {
            // With no tab clicked the bumper tab is used, so the shown part sits under
            // BumperPosition.
            p.Do("load GachaScene", "click GachaButton", "wait 1", "click CloseButton");
            Assert.Equal(0, Play.Find("BumperPosition").transform.childCount);
            Assert.Null(Play.Find("GachaResultCanvas(Clone)"));
        }
    }

    [Fact]
    public void ChooseFollowsTheWeightsAndFallsBackToTheLastEntry()
    {
        GachaList list = ScriptableObject.CreateInstance<GachaList>();
        List<GachaList.GachaParts> rates = new[] { 0f, 5f, 0f }.Select(r => new GachaList.GachaParts { _dropRate = r }).ToList();
        // Only the second entry has weight, so all 50 draws pick position 1.
        Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(1f, list.Choose(rates)));
        // With every weight zero the fallback picks the last entry, position 2.
        Assert.Equal(2f, list.Choose(new[] { 0f, 0f, 0f }.Select(r => new GachaList.GachaParts { _dropRate = r }).ToList()));
    }
}
