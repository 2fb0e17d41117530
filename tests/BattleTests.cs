/*
 * Tests that drive a battle through Play's script lines, each in a fresh save folder. Launch picks
 * an enemy on the list scene, loads the battle and drags from the screen centre to aim. The
 * asserts read live components after each step: camera and drop point while aiming, the spawned
 * units and their velocities, spin-attack charge, knock-outs and time scale, enemy AI, and the
 * result screen with the records it saves. Tests that depend on random rolls seed Random first, so
 * their outcome repeats.
 */
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>Chooses an enemy in the list, loads the battle, drops at the centre and drags up to aim.</summary>
    static void Launch(Play p, int enemy, bool wait = true)
    {
        p.Do("load EnemyListScene", "click Canvas_UI/EnemyScroll/Content/EnemyListButton(Clone)[" + enemy + "]", "load BattleScene",
            "mouse down 320 568", "mouse move 320 700", "mouse up 320 700", wait ? "wait 1.5" : "");
    }

    /// <summary>
    /// A path that finds nothing makes GetComponent throw a NullReferenceException, not fail an
    /// assert.
    /// </summary>
    static T Of<T>(string path) where T : Component
    {
        return Play.Find(path).GetComponent<T>();
    }

    [Fact]
    public void AimingFixesTheDropPointAndLaunchVectorThenTheCameraTurnsToPlay()
    {
        using (Play p = new Play())
        {
            p.Do("load BattleScene");
            Assert.True(Camera.main.orthographic);
            // 320,568 is the centre of the 640x1136 screen that Play sets, and the projector
            // starts at the origin.
            p.Do("mouse down 320 568");
            Assert.Null(Play.Find("StartCanvas"));
            Assert.Equal(Vector3.zero, Play.Find("DropPoint/Projector").transform.position);
            p.Do("mouse move 320 700");
            // Screen y maps to -1..1 over the height and is then scaled by 6: 700/1136*2-1 ≈
            // 0.2324, times 6 ≈ 1.394.
            float z = (700f / 1136f * 2f - 1f) * 6f;
            Assert.Equal(z, Play.Find("DropPoint/Projector").transform.position.z, 3);
            p.Do("mouse up 320 700");
            // On release the launch vector is the projector's position at that moment, and the
            // drop point is removed.
            Assert.Equal(new Vector3(0, 0, z), Object.FindObjectOfType<GameCtrl>()._playerStartVector);
            Assert.Null(Play.Find("DropPoint"));
            Assert.False(Camera.main.orthographic);
            p.Do("wait 1");
            // One second after release, the camera rig is pitched to 45 degrees and the camera is
            // pulled back to z = -9.
            Assert.Equal(45f, Camera.main.transform.parent.localEulerAngles.x, 1);
            Assert.Equal(-9f, Camera.main.transform.localPosition.z, 2);
        }
    }

    [Fact]
    public void ThePlayerDropsAtTheDropPointAndTheChosenEnemyIsShotIn()
    {
        using (Play p = new Play())
        {
            Launch(p, 1, false);
            // The player must appear between 0.95 and 1.05 seconds after release, and not before.
            p.Do("wait 0.95");
            Assert.Null(Play.Find("#Unit/Player"));
            p.Do("wait 0.1");
            GameObject player = Play.Find("#Unit/Player");
            Assert.Equal("SpinnerUnit(Clone)", player.name);
            Assert.Equal(0f, player.transform.position.x, 3);
            // The launch speed is 1.25 times the aim z over 1.1: 1.25*1.394/1.1 ≈ 1.585.
            Assert.Equal(1.25f * ((700f / 1136f * 2f - 1f) * 6f) / 1.1f, player.GetComponent<Rigidbody>().velocity.z, 3);
            Assert.Equal(110f, player.GetComponent<SpinnerStats>()._stamina);
            Assert.Equal("YOU", Play.Text("Canvas_UI/YOU"));
            p.Do("wait 0.3");
            GameObject enemy = Play.Find("#Unit/Enemy");
            Assert.Equal("Bastion(Clone)", enemy.name);
            Assert.Equal("Bastion", Play.Text("Canvas_UI/EnemyName"));
            Assert.True(enemy.GetComponent<Rigidbody>().velocity.z < 0);
            // The camera follows both units once the enemy has been shot in.
            Assert.Equal(2, Object.FindObjectOfType<AutoCameraPosition>()._cameraTargets.Count);
            // By then the stamina gauge must already be below full.
            Assert.True(Of<UnityEngine.UI.Image>("Canvas_UI/myStamina").fillAmount < 1f);
            Assert.Equal(0, Host.ErrorCount);
        }
    }

    [Fact]
    public void SpinAttackNeedsChargeAndHitsDamageTheEnemy()
    {
        using (Play p = new Play())
        {
            Launch(p, 1);
            SpinnerStats mine = Of<SpinnerStats>("#Unit/Player");
            SpinnerStats theirs = Of<SpinnerStats>("#Unit/Enemy");
            // The click is away from the units. Taps start spin attacks that use charge: one tap
            // leaves about 50, and two more leave about 21.
            p.Do("mouse down 100 100", "mouse up 100 100");
            Assert.True(Of<SpinnerAction>("#Unit/Player")._isAction);
            Assert.InRange(mine._currentCapacity, 50f, 51f);
            p.Do("mouse down 100 100", "mouse up 100 100", "mouse down 100 100", "mouse up 100 100");
            Assert.InRange(mine._currentCapacity, 20f, 22f);
            float before = theirs._currentStamina;
            // Keeps the two units in contact for 0.5 seconds, which must take more than 2.2
            // stamina from the enemy.
            p.Do("touch #Unit/Player #Unit/Enemy 0.5");
            Assert.True(before - theirs._currentStamina > 2.2f);
            Assert.True(Object.FindObjectOfType<GameCtrl>()._battleScore >= 9 + 7 + 3 + 25);
        }
    }

    [Fact]
    public void StaminaKnockOutSlowsTimeThenCountsAsStaminaKo()
    {
        using (Play p = new Play())
        {
            Random.InitState(3);
            Launch(p, 0);
            // Leaves the enemy almost no stamina, so a 0.05-second touch knocks it out.
            Of<SpinnerStats>("#Unit/Enemy")._currentStamina = 0.01f;
            p.Do("touch #Unit/Player #Unit/Enemy 0.05");
            // A knock-out first slows time to 1/30. After about two seconds the scale becomes 2
            // and stays there until the enemy leaves.
            Assert.Equal(1f / 30f, Time.timeScale, 5);
            p.Do("wait 2.1");
            Assert.Equal(2f, Time.timeScale);
            p.Do("exit #Unit/Enemy", "wait 1");
            // Saved reads the save file directly. A null means the key was never written, so this
            // knock-out is not counted as a ring-out.
            Assert.Equal("1", p.Saved(DataKey.INT_RECORD_STAMINA_KO));
            Assert.Null(p.Saved(DataKey.INT_RECORD_RINGOUT));
        }
    }

    [Fact]
    public void EnemyAiSpinAttacksWhenCloseAndHeadingForThePlayer()
    {
        using (Play p = new Play())
        {
            Random.InitState(5);
            Launch(p, 0);
            GameObject player = Play.Find("#Unit/Player");
            GameObject enemy = Play.Find("#Unit/Enemy");
            // The setup puts the player at rest at the origin and the enemy 0.8 behind it on z,
            // unrotated and moving toward it at 0.3, so the AI sees it is close and heading for
            // the player.
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
            player.transform.position = Vector3.zero;
            enemy.transform.position = new Vector3(0, 0, -0.8f);
            enemy.transform.rotation = Quaternion.identity;
            enemy.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0.3f);
            Assert.False(enemy.GetComponent<SpinnerAction>()._isAction);
            p.Do("wait 0.5");
            Assert.True(enemy.GetComponent<SpinnerAction>()._isAction);
        }
    }

    [Fact]
    public void VictoryScoresAndSavesPointsAndRecordsForTheNextRun()
    {
        // Seeds both point totals, so the sums after the battle can be checked exactly.
        using (Play p = new Play("CurrentBattlePoint\t123456789", "AllBattlePoint\t987654321"))
        {
            Launch(p, 0);
            // Contact with the stage and then the enemy's exit make a ring-out win.
            p.Do("touch #Unit/Player Stage 0.5");
            string said = p.Do("exit #Unit/Enemy", "wait 1");
            Assert.Contains("review requested", said);
            GameCtrl game = Object.FindObjectOfType<GameCtrl>();
            // Example: a score of 200 and a stamina ratio of 0.5 give (200 + 500) * 1.5 = 1050.
            long total = (long)((game._battleScore + Mathf.RoundToInt(game._staminaRatio * 1000f)) * 1.5f);
            Assert.True(total > 0);
            Assert.Equal(total.ToString("N0"), Play.Text("ResultCanvas(Clone)/Panel/TotalScore"));
            Assert.Equal("150", Play.Text("ResultCanvas(Clone)/Panel/EnemyBonus"));
            Assert.NotNull(Play.Find("ResultCanvas(Clone)/VICTORY(Clone)"));
            // The battle HUD is gone once the result screen is up.
            Assert.Null(Play.Find("Canvas_UI"));
            Assert.Equal((123456789 + total).ToString("N0"), Play.Text("ResultCanvas(Clone)/Panel/CurrentBattlePoint"));
            Assert.Equal((123456789 + total).ToString(), p.Saved(DataKey.LONG_CURRENT_BATTLEPOINT));
            Assert.Equal((987654321 + total).ToString(), p.Saved(DataKey.LONG_ALL_BATTLEPOINT));
            Assert.Equal(new[] { "1", "1", "1" }, new[] { p.Saved(DataKey.INT_RECORD_WIN), p.Saved(DataKey.INT_RECORD_RINGOUT), p.Saved(DataKey.INT_RECORD_BATTLE_NUM) });
            // Restarts the game on the same folder, so the gacha screen must read the points saved
            // by the battle.
            p.Start();
            p.Do("load GachaScene");
            // "n0" and "N0" are the same format in .NET, with grouped thousands and no decimals.
            Assert.Equal((123456789 + total).ToString("n0"), Play.Text("Canvas_UI/PointText"));
        }
    }

    [Fact]
    public void DefeatAndDrawAreRecordedAndTheBackButtonCountsAds()
    {
        using (Play p = new Play())
        {
            Launch(p, 2);
            Assert.Contains("interstitial ad requested", p.Do("exit #Unit/Player", "wait 1"));
            Assert.NotNull(Play.Find("ResultCanvas(Clone)/DEFEAT(Clone)"));
            Launch(p, 2);
            // The player and the enemy both leave, which gives a draw. The second launch from the
            // result screen makes this the second battle recorded.
            p.Do("exit #Unit/Player", "exit #Unit/Enemy", "wait 1");
            Assert.NotNull(Play.Find("ResultCanvas(Clone)/DRAW(Clone)"));
            Assert.Equal(new[] { "1", "1", "2", null }, new[] { p.Saved(DataKey.INT_RECORD_LOSE), p.Saved(DataKey.INT_RECORD_DRAW),
                p.Saved(DataKey.INT_RECORD_BATTLE_NUM), p.Saved(DataKey.INT_RECORD_WIN) });
            for (int i = 0; i < 5; i++)
            {
                p.Do("click BackButton");
            }
            // Read straight from PlayerPrefs, where -1 means the key is unset. The five back
            // clicks leave the interstitial count at 1 and the review count at 4.
            Assert.Equal(1, PlayerPrefs.GetInt(DataKey.INT_INTERSTITIAL_COUNT, -1));
            Assert.Equal(4, PlayerPrefs.GetInt(DataKey.INT_REVIEW_COUNT, -1));
        }
    }
}
