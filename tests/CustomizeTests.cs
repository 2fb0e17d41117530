/*
 * Tests for the customize scene. Save lines seed which parts are owned ("id\tTrue") and their plus
 * levels ("id_Plus\tN"). The tests then check the stat preview built from the equipped parts, the
 * parts list shown under a tab, equipping by click, the detail panel opened by a long hold, and
 * the player name saved from the input field and shown in the battle HUD.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomizeTests
{
    /// <summary>
    /// Ends with a slash, so item names can be appended directly.
    /// </summary>
    const string Content = "Canvas_UI/PartsScroll/Content/";

    [Fact]
    public void PreviewBuildsTheEquippedPartsAtTheirPlusLevels()
    {
        using (Play p = new Play("testbumper_Plus\t5"))
        {
            p.Do("load CustomizeScene");
            // Bumper 30+5/2, body 20, shaft 10; charge 20+2 is raised to 30 before the body and shaft add theirs.
            Assert.Equal(new[] { "62", "82", "112", "11", "80" }, new[] { "Power", "Defense", "Stamina", "Critical", "AttackEnergy" }
                .Select(s => Play.Text("Canvas_UI/" + s + "Num")));
            // Power gauges fill over 300 and critical over 50 here: 62/300 ≈ 0.2067 and 11/50 =
            // 0.22.
            Assert.Equal(62f / 300f, Play.Find("Canvas_UI/PowerGauge").GetComponent<UnityEngine.UI.Image>().fillAmount, 4);
            Assert.Equal(11f / 50f, Play.Find("Canvas_UI/CriticalGauge").GetComponent<UnityEngine.UI.Image>().fillAmount, 4);
            Assert.Equal(0, Host.ErrorCount);
        }
    }

    [Fact]
    public void ListsOwnedPartsWithThumbnailPlusBadgeAndEquippedMark()
    {
        using (Play p = new Play("body_swift\tTrue", "body_swift_Plus\t3"))
        {
            p.Do("load CustomizeScene", "click BodyButton");
            // The unindexed path finds the first clone and "[1]" the second. The equipped default
            // body comes first, the owned swift body after it.
            Transform equipped = Play.Find(Content + "Button_PartsContent(Clone)").transform;
            Transform owned = Play.Find(Content + "Button_PartsContent(Clone)[1]").transform;
            Assert.Equal(2, equipped.parent.childCount);
            Assert.Equal("thumb_testbody", Play.Sprite(Content + "Button_PartsContent(Clone)"));
            Assert.Equal("thumb_body_swift", Play.Sprite(Content + "Button_PartsContent(Clone)[1]"));
            Assert.True(equipped.Find("ActiveCheck").gameObject.activeSelf);
            // At plus 0 the badge stays hidden, but the owned part shows its plus level 3.
            Assert.False(equipped.Find("PlusMark").gameObject.activeSelf);
            Assert.False(owned.Find("ActiveCheck").gameObject.activeSelf);
            Assert.Equal("3", owned.Find("PlusMark/Num").GetComponent<UnityEngine.UI.Text>().text);
        }
    }

    [Fact]
    public void EquippingAPartSavesItRebuildsThePreviewAndMovesTheMark()
    {
        using (Play p = new Play("body_swift\tTrue", "body_swift_Plus\t3"))
        {
            p.Do("load CustomizeScene", "click BodyButton", "click " + Content + "Button_PartsContent(Clone)[1]");
            Assert.Equal("body_swift", p.Saved(DataKey.EQUIP_PARTS_NAME_BODY));
            // Without a bumper plus, the base power is 30 + 20 + 10 = 60. Swapping the body's 20
            // for the swift body's 36 gives 60 - 20 + 36 = 76.
            Assert.Equal("76", Play.Text("Canvas_UI/PowerNum"));
            // The old preview model is removed, so only the new build stays under SpinnerPosition.
            Assert.Single(Play.Find("SpinnerPosition").transform.Cast<Transform>());
            // Play.Find gives null for a mark that is hidden, as well as for one that is missing.
            Assert.False(Play.Find(Content + "Button_PartsContent(Clone)/ActiveCheck") != null);
            Assert.NotNull(Play.Find(Content + "Button_PartsContent(Clone)[1]/ActiveCheck"));
        }
    }

    [Fact]
    public void HoldingAPartForLongOpensItsDetailAgainstTheEquippedOne()
    {
        using (Play p = new Play("body_swift\tTrue", "body_swift_Plus\t3"))
        {
            // A 1-second hold is too short. The 1.6-second hold below opens the panel, so the
            // threshold lies in between.
            p.Do("load CustomizeScene", "click BodyButton", "hold " + Content + "Button_PartsContent(Clone)[1] 1");
            Assert.Null(Play.Find("Canvas_UI/DetailPanel"));
            p.Do("hold " + Content + "Button_PartsContent(Clone)[1] 1.6");
            const string panel = "Canvas_UI/DetailPanel/";
            Assert.Equal("Swift Body", Play.Text(panel + "Name"));
            Assert.Equal("Light and quick on the attack.", Play.Text(panel + "Comment"));
            Assert.Equal("thumb_body_swift", Play.Sprite(panel + "Thumbnail"));
            Assert.Equal("3", Play.Text(panel + "Plus/PlusNum"));
            // Each change is measured against the equipped part: power 36 vs 20 is up 16, defense
            // 21 vs 40 is down 19, critical 8 vs 3 is up 5.
            Assert.Equal(new[] { "36", "16", "sign_up" }, new[] { Play.Text(panel + "Power"), Play.Text(panel + "PowerChange"), Play.Sprite(panel + "PowerSign") });
            Assert.Equal(new[] { "21", "19", "sign_down" }, new[] { Play.Text(panel + "Defense"), Play.Text(panel + "DefenseChange"), Play.Sprite(panel + "DefenseSign") });
            Assert.Equal(new[] { "8", "5", "sign_up" }, new[] { Play.Text(panel + "Critical"), Play.Text(panel + "CriticalChange"), Play.Sprite(panel + "CriticalSign") });
            // Holding the equipped part compares it with itself, so the change is 0 with the equal
            // sign. At plus 0 the Plus row is hidden.
            p.Do("hold " + Content + "Button_PartsContent(Clone) 1.6");
            Assert.Equal(new[] { "20", "0", "sign_equal" }, new[] { Play.Text(panel + "Power"), Play.Text(panel + "PowerChange"), Play.Sprite(panel + "PowerSign") });
            Assert.Null(Play.Find(panel + "Plus"));
        }
    }

    [Fact]
    public void TheNameIsSavedShownAgainAndUsedByTheBattleHud()
    {
        using (Play p = new Play())
        {
            // "type" fills the input field. The test expects the name to be saved at once.
            p.Do("load CustomizeScene", "type NameInput Whirl King");
            Assert.Equal("Whirl King", p.Saved(DataKey.STRING_PLAYER_SPINNER_NAME));
            p.Do("load TitleScene", "load CustomizeScene");
            Assert.Equal("Whirl King", Play.Find("NameInput").GetComponent<UnityEngine.UI.InputField>().text);
            // Pressing and releasing at the centre launches with no drag. The test expects the HUD
            // to show the saved name.
            p.Do("load BattleScene", "mouse down 320 568", "mouse up 320 568", "wait 1.5");
            Assert.Equal("Whirl King", Play.Text("Canvas_UI/YOU"));
        }
    }
}
