/*
 * Drives the prison scene through scripted steps and checks per-level spawning, weapon and hand
 * damage, level completion and failure, prisoner AI timing and UI timers. Each test calls Load
 * with a level selection and setup steps, then alternates Do steps with assertions on scene
 * objects, animator flags, UI text and PlayerPrefs. Hit wraps the step sequence used for every
 * weapon and hand strike. The base class resets shared static state before each test, so counters
 * such as prisonerDeathCount start from zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PrisonTests : SceneTest
{
    /// <summary>
    /// Re-queried on each access, so length and order reflect the scene at that moment; a test
    /// caches an element when it must follow the same prisoner across steps.
    /// </summary>
    static GameObject[] Prisoners { get { return Host.FindAll("Prisoner(Clone)"); } }
    /// <summary>
    /// The bar's y scale serves as the health fraction: 1 when full, 0.7 after one 30-point pistol
    /// hit on a 100-health prisoner, and 0 when empty.
    /// </summary>
    static float Bar(GameObject fighter) { return fighter.GetComponent<HealthScript>().Bar.transform.localScale.y; }
    /// <summary>
    /// The slider runs from 1 at full health down to 0, and one hand hit takes 0.05 off.
    /// </summary>
    static float PlayerHealth { get { return Obj("PlayerHealth").GetComponent<Slider>().value; } }

    static void Hit(string weapon, string target, int times = 1)
    {
        // Each repetition sends a weapon+target step, a 0.02 step and a weapon-target step, so
        // times repeats the whole sequence and each pass counts as a separate hit.
        for (int i = 0; i < times; i++) Do(weapon + "+" + target, "0.02", weapon + "-" + target);
    }

    [Fact]
    public void Spawn_TheSelectedLevelsPrisonersAppearAtTheMarkers_WithRadarBlipsCounterAndWeapons()
    {
        Load("prison", "LevelSelected=3", "15.1");
        Assert.Equal(4, Prisoners.Length);
        Assert.Equal("0 / 4", Text("PrisonerCount"));
        Assert.True(Shown("Pistol") && !Shown("Fist") && Shown("WeaponBtn") && !Shown("ShieldBtn"));
        // Blip positions are compared as strings in the order FindAll returns them, so each
        // prisoner needs a blip at its position, in the same order.
        Assert.Equal(Prisoners.Select(p => p.transform.position.ToString()), Host.FindAll("RadarBlip(Clone)").Select(b => b.transform.position.ToString()));
        foreach (GameObject p in Prisoners)
        {
            // A prisoner that does not patrol must stand at z 30, and NavAgentMove must be enabled
            // exactly when isPatrol is set.
            Assert.True(p.GetComponent<NavAgentMove>().isPatrol || p.transform.position.z == 30);
            Assert.Equal(2.5f, p.GetComponent<AIEnemyHit>().attackCoolDown);
            Assert.Contains(p.GetComponent<NavMeshAgent>().speed, new[] { 2f, 3f });
            Assert.Equal(p.GetComponent<NavAgentMove>().isPatrol, p.GetComponent<NavAgentMove>().enabled);
        }
        Assert.False(Shown("Gangster"));
    }

    [Theory]
    [InlineData(1, 3, 3.0f, 100f, 1)]
    [InlineData(5, 5, 2.5f, 130f, 3)]
    [InlineData(8, 5, 2.0f, 160f, 3)]
    public void Spawn_EachLevelsCountCooldownAndHealth(int level, int count, float cooldown, float health, int hitsToDie)
    {
        // Higher levels raise prisoner health (100, 130, 160) and shorten the attack cooldown
        // (3.0, 2.5, 2.0), while the player's maximum health stays 100 and the gangster appears
        // only on level 8.
        Load("prison", "LevelSelected=" + level, "15.1");
        Assert.Equal(count, Prisoners.Length);
        Assert.All(Prisoners, p => Assert.Equal(cooldown, p.GetComponent<AIEnemyHit>().attackCoolDown));
        Assert.All(Prisoners, p => Assert.Equal(health, p.GetComponent<HealthScript>().MaxHealth));
        Assert.All(Prisoners, p => Assert.Equal(hitsToDie, p.GetComponent<HealthScript>().noOfHitstoDie));
        Assert.Equal(level == 8, Shown("Gangster"));
        Assert.Equal(100f, Obj("Player").GetComponent<HealthScript>().MaxHealth);
    }

    [Fact]
    public void Fighting_ThePlayersSwingHurtsPrisoners_TheHitAfterAnEmptyBarKills()
    {
        Load("prison", "LevelSelected=1", "0.2");
        GameObject prisoner = Prisoners[0];
        // This hit lands before the hit button is pressed, so the bar stays full; after the button
        // and 2.1 more, the same hit takes 30 of 100 and leaves 0.7.
        Hit("Pistol", "Prisoner(Clone)");
        Assert.Equal(1f, Bar(prisoner));
        Do("HitButton.hitBtnClick", "2.1");
        Hit("Pistol", "Prisoner(Clone)");
        Assert.Equal(0.7f, Bar(prisoner), 3);
        Assert.True(Shown("Blood(Clone)") && Host.Screen().Contains("HitSound: plays hit"));
        // Three more hits go 0.7, 0.4, 0.1 and then stop at 0 rather than below, yet the prisoner
        // is still alive; only the next hit on the empty bar kills.
        Hit("Pistol", "Prisoner(Clone)", 3);
        Assert.Equal(0f, Bar(prisoner));
        Assert.False(prisoner.GetComponent<HealthScript>().isDead);
        Hit("Pistol", "Prisoner(Clone)");
        Assert.True(prisoner.GetComponent<HealthScript>().isDead);
        Assert.False(prisoner.GetComponent<CapsuleCollider>().enabled);
        // Once this step has passed, the counter shows one of three and the blood effect is gone.
        Do("3");
        Assert.Equal("1 / 3", Text("PrisonerCount"));
        Assert.False(Shown("Blood(Clone)"));
    }

    [Fact]
    public void Fighting_TheBatonHurts40()
    {
        Load("prison", "LevelSelected=1", "0.2", "Player.NextWeapon", "HitButton.hitBtnClick", "2.1");
        Assert.True(Shown("Baton") && !Shown("Pistol"));
        // Two baton hits leave 0.2 of the bar, so each takes 0.4, which is 40 of the 100 health.
        Hit("Baton", "Prisoner(Clone)", 2);
        Assert.Equal(0.2f, Bar(Prisoners[0]), 3);
    }

    [Fact]
    public void Fighting_ASwingingPrisonerHurtsThePlayer_UnlessTheShieldIsUp()
    {
        Load("prison", "LevelSelected=1", "0.2");
        // With the prisoner still at its spawn point the hand does no damage; after moving it to
        // 0,0,1, one hit takes 0.05, and with the shield shown the next hit takes nothing.
        Hit("Hand", "Player");
        Assert.Equal(1f, PlayerHealth);
        Do("Prisoner(Clone)@0,0,1", "0.1");
        Hit("Hand", "Player");
        Assert.Equal(0.95f, PlayerHealth, 3);
        Do("Player.ShowShield");
        Hit("Hand", "Player");
        Assert.Equal(0.95f, PlayerHealth, 3);
        Assert.True(Shown("Shield"));
    }

    [Fact]
    public void Fighting_AnotherAnimatedObjectOnlyPlaysAHitReaction()
    {
        Load("prison", "LevelSelected=8", "0.2", "HitButton.hitBtnClick", "2.1");
        // On the gangster the pistol only sets GettingHit, which the 0.7 step clears again.
        Hit("Pistol", "Gangster");
        Assert.True(Anim("Gangster").GetBool("GettingHit"));
        Do("0.7");
        Assert.False(Anim("Gangster").GetBool("GettingHit"));
    }

    [Fact]
    public void LevelEnd_AllPrisonersDead_ThenReachingTheEndRaisesTheLevelAndStopsEveryone()
    {
        Load("prison", "LevelSelected=1", "HitButton.hitBtnClick", "15.1");
        // Five pistol hits each match the single-prisoner test: four empty the bar from full and
        // one more kills.
        for (int k = 1; k <= 3; k++) Hit("Pistol", "Prisoner(Clone)#" + k, 5);
        // The end marker is still hidden 2.9 after the last kill and visible 0.2 later, so it
        // appears between 2.9 and 3.1.
        Do("2.9");
        Assert.False(Shown("LevelEnd"));
        Do("0.2");
        Assert.Equal("3 / 3", Text("PrisonerCount"));
        Assert.True(Shown("LevelEnd") && Shown("Arrow"));
        // Reaching the end raises UnlockedLevel from 1 to 2, stops the player's Speed, disables
        // every prisoner's attack script and resets the static death count to zero.
        Do("Player+LevelEnd", "0.02");
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.True(Shown("LevelSuccess") && !Shown("RadarCam") && !Shown("Arrow"));
        Assert.Contains("LevelSuccessSound: plays", Host.Screen());
        Assert.Equal(0, Anim("Player").GetFloat("Speed"));
        Assert.All(Prisoners, p => Assert.False(p.GetComponent<AIEnemyHit>().enabled));
        Assert.Equal(0, HealthScript.prisonerDeathCount);
    }

    [Fact]
    public void LevelEnd_NeverLowersTheUnlockedLevel()
    {
        // UnlockedLevel is 5 while level 1 completes, and completing must keep 5 rather than
        // writing level plus one.
        Load("prison", "UnlockedLevel=5", "LevelSelected=1", "Player.callGameComplete");
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevel"));
    }

    [Fact]
    public void PlayerDeath_AHitOnAnEmptySliderSlowsTimeAndFailsAfterThreeGameSeconds()
    {
        Load("prison", "LevelSelected=1", "0.2", "Prisoner(Clone)@0,0,1", "0.1");
        // Twenty hits at 0.05 empty the slider exactly, yet time keeps its normal scale; only the
        // 21st hit, on the empty slider, slows time to 0.3 and switches to the end camera.
        Hit("Hand", "Player", 20);
        Assert.Equal(0f, PlayerHealth);
        Assert.Equal(1f, Time.timeScale);
        Hit("Hand", "Player");
        Assert.Equal(0.3f, Time.timeScale);
        Assert.True(!Shown("Main Camera") && Shown("EndCam"));
        // The fail screen is absent at 9.9 and present at 10.1, bracketing 10, which is the three
        // game seconds of the test name divided by the 0.3 time scale.
        Do("9.9");
        Assert.False(Shown("LevelFail"));
        Do("0.2");
        Assert.True(Shown("LevelFail"));
    }

    [Fact]
    public void PrisonerAI_AttacksInRangeOncePerCooldown_AndWalksToAClickedPoint()
    {
        // Attack is set on arrival in range, cleared by 1, still clear at 2.8 and set again at
        // 3.0, which matches level 1's 3.0 cooldown from the Theory data.
        Load("prison", "LevelSelected=1", "0.2", "Prisoner(Clone)@0,0,1", "0.1");
        Assert.True(Anim("Prisoner(Clone)").GetBool("Attack"));
        Do("1");
        Assert.False(Anim("Prisoner(Clone)").GetBool("Attack"));
        Do("1.8");
        Assert.False(Anim("Prisoner(Clone)").GetBool("Attack"));
        Do("0.2");
        Assert.True(Anim("Prisoner(Clone)").GetBool("Attack"));
        // After the click at screen point 645,370 and 5 more, the prisoner must be about 2 from
        // (5, 0, 4), compared to one decimal.
        Do("click:645,370", "5");
        Assert.Equal(2f, Vector3.Distance(Prisoners[0].transform.position, new Vector3(5, 0, 4)), 1);
    }

    [Fact]
    public void PrisonerAI_TheLevel8GangsterWalksToThePlayerAndSwings()
    {
        // Placed at z 20, the gangster is not swinging after 1, and after 2.1 more it has walked
        // to about z 2 and started Attack.
        Load("prison", "LevelSelected=8", "0.2", "Gangster@0,0,20", "1");
        Assert.False(Anim("Gangster").GetBool("Attack"));
        Do("2.1");
        Assert.Equal(2f, Obj("Gangster").transform.position.z, 1);
        Assert.True(Anim("Gangster").GetBool("Attack"));
    }

    [Fact]
    public void PrisonerAI_PatrolsBetweenPoints()
    {
        Load("prison", "LevelSelected=3", "15.1");
        // The check passes if the prisoner got closer to its target point or has already switched
        // to another point.
        GameObject patrol = Prisoners.First(p => p.GetComponent<NavAgentMove>().isPatrol);
        GameObject point = patrol.GetComponent<NavAgentMove>().FollowObject;
        Assert.StartsWith("PatrolPoint", point.name);
        float before = Vector3.Distance(patrol.transform.position, point.transform.position);
        Do("0.5");
        Assert.True(Vector3.Distance(patrol.transform.position, point.transform.position) < before || point != patrol.GetComponent<NavAgentMove>().FollowObject);
        Assert.True(patrol.GetComponent<Animator>().GetBool("Walking"));
    }

    [Fact]
    public void PrisonerAI_AStandingPrisonerPlaysRandomIdles()
    {
        Load("prison", "LevelSelected=2", "0.2");
        // None of RandomIdle0 to RandomIdle4 is set at first, and at least one is set after 5.2.
        Assert.DoesNotContain(Enumerable.Range(0, 5), i => Anim("Prisoner(Clone)").GetBool("RandomIdle" + i));
        Do("5.2");
        Assert.Contains(Enumerable.Range(0, 5), i => Anim("Prisoner(Clone)").GetBool("RandomIdle" + i));
    }

    [Fact]
    public void HitButton_DrawsAtOnceAndSwingsTwoSecondsLater()
    {
        // Sword is set at once, while the swing must be absent at 1.9 and present at 2.1,
        // bracketing the two-second delay.
        Load("prison", "LevelSelected=1", "HitButton.hitBtnClick");
        Assert.True(Anim("Player").GetBool("Sword"));
        Do("1.9");
        Assert.False(Anim("Player").GetBool("Attack1"));
        Do("0.2");
        Assert.True(Anim("Player").GetBool("Attack1"));
    }

    [Fact]
    public void HintHidesThreeSecondsAfterEachShowing_AndTheIndicatorBlinks()
    {
        // The indicator is seen at 0.4, hidden at 0.6 and seen again at 1.1, so it blinks, and the
        // hint is gone by 3.3 in total.
        Load("prison", "LevelSelected=1", "0.4");
        GameObject hint = Obj("Hint");
        Assert.Contains("Indicator: seen", Host.Screen());
        Do("0.2");
        Assert.Contains("Indicator: hidden", Host.Screen());
        Do("0.5");
        Assert.Contains("Indicator: seen", Host.Screen());
        Do("2.2");
        Assert.False(Shown("Hint"));
        // Reactivating the hint restarts its timer: it is still shown 2.9 later and hidden after
        // 3.1.
        hint.SetActive(true);
        Do("2.9");
        Assert.True(Shown("Hint"));
        Do("0.2");
        Assert.False(Shown("Hint"));
    }
}
