/*
 * Tests for the enemy list scene. They check that it starts the menu music, lists every enemy with
 * a button sprite for its type, cycles a type filter with the sort button, and opens a stats panel
 * with a preview when an enemy is chosen. Choosing an enemy also stores it for the next battle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyListTests
{
    const string Content = "Canvas_UI/EnemyScroll/Content";

    /// <summary>
    /// Reads the name of every row in order, so the asserts check the order and count as well as
    /// the names.
    /// </summary>
    static string[] Listed()
    {
        return Play.Find(Content).transform.Cast<Transform>().Select(t => t.Find("Text_Name").GetComponent<UnityEngine.UI.Text>().text).ToArray();
    }

    [Fact]
    public void ListStartsTheMenuBgmAndShowsEachEnemyByType()
    {
        using (Play p = new Play())
        {
            p.Do("load EnemyListScene");
            Assert.Equal("MenuBGM", BGMManager.InstanceBGMManager._bgmSource.clip.name);
            Assert.True(BGMManager.InstanceBGMManager._bgmSource.isPlaying);
            Assert.Equal(new[] { "Blaze", "Bastion", "Marathon" }, Listed());
            Assert.Equal("button_defence", Play.Sprite(Content + "/EnemyListButton(Clone)[1]"));
        }
    }

    [Fact]
    public void SortButtonCyclesAttackDefenceStaminaAll()
    {
        using (Play p = new Play())
        {
            p.Do("load EnemyListScene");
            // Each click narrows the list to one type and changes the indicator sprite. The fourth
            // click goes back to all three.
            foreach (string[] step in new[] { new[] { "sort_attack", "Blaze" }, new[] { "sort_defence", "Bastion" }, new[] { "sort_stamina", "Marathon" } })
            {
                p.Do("click SortButton");
                Assert.Equal(step[0], Play.Sprite("Canvas_UI/SortTypeIndicator"));
                Assert.Equal(new[] { step[1] }, Listed());
            }
            p.Do("click SortButton");
            Assert.Equal("sort_all", Play.Sprite("Canvas_UI/SortTypeIndicator"));
            Assert.Equal(3, Listed().Length);
        }
    }

    [Fact]
    public void ChoosingAnEnemyShowsItsStatsAndPreviewAndMakesItTheNextFoe()
    {
        using (Play p = new Play())
        {
            p.Do("load EnemyListScene", "click " + Content + "/EnemyListButton(Clone)[1]");
            const string panel = "Canvas_UI/EnemyStatsPanel/";
            Assert.Equal("Bastion", Play.Text(panel + "Text_Name"));
            // Wall bumper, heavy body, test shaft, each at plus 5 (+2, critical +1).
            Assert.Equal(new[] { "56", "156", "156", "10", "74", "120" },
                new[] { "PowerNum", "DefenseNum", "StaminaNum", "CriticalNum", "AttackEnergyNum", "EnemyBonus" }.Select(n => Play.Text(panel + n)));
            // Defense fills over 300 but critical over 100 on this panel (156/300 = 0.52, 10/100 =
            // 0.1).
            Assert.Equal(156f / 300f, Play.Find(panel + "Defense_Gauge").GetComponent<UnityEngine.UI.Image>().fillAmount, 4);
            Assert.Equal(10f / 100f, Play.Find(panel + "Critical_Gauge").GetComponent<UnityEngine.UI.Image>().fillAmount, 4);
            Assert.Equal("Bastion(Clone)", Play.Find("SpinnerStage").transform.Cast<Transform>().Single().name);
            // A static field, so the choice outlives the scene load into the battle.
            Assert.Equal("Bastion", GameCtrl._enemySpinner.Single().name);
            // Closing removes both the panel and the preview model.
            p.Do("click CloseButton");
            Assert.Null(Play.Find("Canvas_UI/EnemyStatsPanel"));
            Assert.Equal(0, Play.Find("SpinnerStage").transform.childCount);
        }
    }
}
