/*
 * Plays levels through the GameTest helpers and checks combat: how a level sets itself up, how
 * enemies chase and attack, how kicks, punches and the bat hurt them, and what follows an enemy's
 * death. The tests drive the game only with typed commands and read state back through Find,
 * Shown, Count, Enemies, Hero and Manager, so each assertion depends on the waits before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest
{
    /// <summary>
    /// Counts objects still in the scene by exact name, so clones count under their "(Clone)" names
    /// and destroyed objects no longer count.
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    [Fact]
    public void ALevelSwitchesOnItsAreaAndSetsHeroGoalTimerAndSound()
    {
        ToLevel(7);
        // Of the fifteen level areas L1 to L15, only L7 may be active.
        Assert.Equal(new[] { "L7" }, Enumerable.Range(1, 15).Select(l => "L" + l).Where(Shown));
        Assert.Equal(Find("P7Point").transform.position.x, Find("Player").transform.position.x);
        Assert.StartsWith("Kill 4 Enemies & Destroy 3 Vehicles", Find("LevelDescriptionText").GetComponent<Text>().text);
        Assert.InRange(Manager.Timer, 499.9f, 500);
        var music = Find("Music").GetComponent<AudioSource>();
        Assert.False(music.enabled);
        // The music source stays disabled until the goal panel's OK; then switching sound and
        // music off must leave it playing at volume zero, mute the listener and save 0 as Sound.
        Run("click OkButonfnc", "click SoundOffButtonFnc", "click MusicOffButtonFnc");
        Assert.True(music.enabled);
        Assert.Equal(0, music.volume);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal("", Run("click ButtonClickSound"));
        Run("click SoundOnButtonFnc");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void EnemiesStandRunAndAttackAndOnlyLivingOnesHurt()
    {
        ToLevel(1);
        Run("click OkButonfnc", "wait 0.5");
        var far = Enemies[2];
        Assert.True(Enemies.All(e => e.EnemyAnimator.GetBool("Run")));
        // Pushing one enemy 30 units along z must stop its run animation and its agent within a
        // single 0.02 s wait.
        far.transform.position += new Vector3(0, 0, 30);
        Run("wait 0.02");
        Assert.False(far.EnemyAnimator.GetBool("Run"));
        Assert.Equal(0, far.agent.speed);
        Run("wait 2");
        Assert.True(Enemies[0].EnemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("attack"));
        Assert.True(Hero.PlayerHealth < 100);
        // Once every enemy is marked dead, three more seconds must leave the hero's health
        // unchanged.
        foreach (var e in Enemies) e.Death = true;
        var health = Hero.PlayerHealth;
        Run("wait 3");
        Assert.Equal(health, Hero.PlayerHealth);
    }

    [Fact]
    public void KicksAndPunchesHitEnemiesInReachWithOneSoundAClip()
    {
        Fight(1);
        Assert.False(Shown("Bat"));
        var shown = Run("key L", "wait 0.1", "key L", "wait 0.02");
        // Splitting on the sound name gives one more piece than it occurs, so a single piece after
        // the first means two presses 0.1 s apart played the kick clip once.
        Assert.Single(shown.Split("sound KickSound")[1..]);
        Assert.All(Enemies, e => Assert.Equal(1, e.Health));
        Assert.Equal(6, Count("Particle(Clone)"));
        Run("wait 1");
        Assert.Contains("sound KickSound", Run("key L"));
        Run("wait 1.6");
        Assert.Equal(0, Count("Particle(Clone)"));
        Assert.Contains("sound PunchSound", Run("key M", "wait 0.1", "key M"));
        Assert.Equal(3, GameManager.EnemyKillCount);
    }

    [Fact]
    public void FromLevelThreeTheBatHitsOnlyDuringItsSwing()
    {
        ToLevel(3);
        Assert.True(Shown("Bat"));
        Run("click OkButonfnc", "wait 2.5");
        var bat = Find("Bat").GetComponent<Collider>();
        bat.enabled = true;
        Run("wait 0.1");
        bat.enabled = false;
        Assert.All(Enemies, e => Assert.Equal(3, e.Health));
        // A press while the hero reels from a hit does not swing; one 0.6 s later does.
        Assert.Contains("sound BatClip", Run("key B", "wait 0.6", "key B", "wait 0.1"));
        Assert.All(Enemies, e => Assert.Equal(2, e.Health));
    }

    [Fact]
    public void ADeadEnemyGoesLimpDropsCashAtTheHeroAndIsRemoved()
    {
        Fight(1);
        var enemy = Enemies[0];
        ThreeKicks();
        Assert.True(enemy.Death);
        Assert.Equal("Dead", enemy.tag);
        Assert.False(enemy.EnemyAnimator.enabled);
        Assert.All(enemy.ChildernRb, rb => Assert.False(rb.isKinematic));
        Assert.Equal(3, GameManager.EnemyKillCount);
        Assert.Equal(3, Count("AfterMoney(Clone)"));
        Assert.True(Shown("CashShow"));
        Assert.Equal("$ 90", Find("GamePlayScore").GetComponent<Text>().text);
        Run("wait 1");
        Assert.False(Shown("CashShow"));
        Run("wait 2.4");
        // The enemy must still exist 3.4 s after the kill and be gone 0.1 s later.
        Assert.True(enemy.gameObject);
        Run("wait 0.1");
        Assert.False(enemy.gameObject);
    }
}
