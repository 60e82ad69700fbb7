/*
 * Drives the example level through its own input lines and checks the ship, rhythm, enemies,
 * power-ups and gauges. The base class loads a fresh level in its constructor, then finds the ship
 * and rhythm manager by tag. Each test feeds Program.Play lines of frames, buttons and axes, then
 * reads component fields, Engine.Draw lines or captured console output. Frame counts are chosen
 * against 60 frames a second, so a duration of d seconds is 60 d frames. Tests run one at a time,
 * because the engine and input state are static.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static: one level at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's level and plays it through the example's input lines.
/// </summary>
public abstract class LevelTest
{
    protected readonly Ship ship;
    protected readonly RythmManager manager;

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a freshly built level
    /// with nothing yet started.
    /// </summary>
    protected LevelTest()
    {
        Level.Load();
        ship = Tagged<Ship>("Player");
        manager = Tagged<RythmManager>("RythmManager");
    }

    /// <summary>
    /// Only live objects are found; with no object of that tag, GetComponent is called on null and
    /// throws NullReferenceException.
    /// </summary>
    protected static T Tagged<T>(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
    /// <summary>
    /// Fails the test if the line is rejected, so a mistyped input line cannot run zero frames
    /// unnoticed.
    /// </summary>
    protected static void Play(string line) => Assert.True(Program.Play(line));
    /// <summary>
    /// Single throws unless exactly one live enemy has the name, so a destroyed enemy can no longer
    /// be looked up.
    /// </summary>
    protected static GameObject Enemy(string name) => GameObject.FindGameObjectsWithTag("Enemy").Single(e => e.name == name);
    /// <summary>
    /// Draw lines start with the object's name, as in "Flame1 flame (0.00, -6.70)", so the prefix
    /// selects objects by name.
    /// </summary>
    protected static string[] Drawn(string prefix) => Engine.Draw().Where(l => l.StartsWith(prefix)).ToArray();

    /// <summary>
    /// The console is restored in finally, so a failing action does not leave later output
    /// captured.
    /// </summary>
    protected static string Log(Action act)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    // Puts the enemy just above the projectile and rocket spawn, where a shot touches it at once.
    protected GameObject OverSpawn(string name)
    {
        GameObject enemy = Enemy(name);
        // With the spawn at (0, -5), the enemy sits at (0, -4.5): the vertical gap doubled is 1,
        // under the summed heights of 1.5 for a shot and 1.8 for a rocket.
        enemy.transform.position = ship.projectileSpawn.transform.position + new Vector3(0f, 0.5f, 0f);
        return enemy;
    }
}

public class JobTests : LevelTest
{
    [Fact]
    public void ShipFliesAtItsSpeedCapAndStopsAtTheEdges()
    {
        // One second at the speed cap of 5 would give 5; the range allows for speeding up from
        // rest at (0, -6).
        Play("60 HorizontalP1=1");
        Assert.InRange(ship.transform.position.x, 3.5f, 4f);
        Play("180 HorizontalP1=1 VerticalP1=1");
        // Three more seconds reach the corner xMax 8, yMax 0 and hold there.
        Assert.Equal(new Vector3(8f, 0f, 0f), ship.transform.position);
    }

    [Fact]
    public void FireSpendsAProjectileThatRisesUntilItLeavesTheView()
    {
        ship.transform.position = new Vector3(-6f, -6f, 0f);
        Play("1 ProjectileButton");
        GameObject shot = GameObject.FindGameObjectWithTag("projectile");
        Assert.Equal(4f, ship.projectiles);
        Play("10 ProjectileButton");
        Assert.Equal(4f, ship.projectiles);
        Assert.True(shot.transform.position.y > -5f);
        Play("120");
        // 120 more frames carry the shot off the top; once destroyed, it converts to false.
        Assert.False(shot);

        ship.powerUpDoubleShotIsActive = true;
        Play("1 ProjectileButton");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("projectile").Length);
        ship.powerUpTripleShotIsActive = true;
        Play("20");
        Play("1 ProjectileButton");
        // Five projectiles are alive once triple shot is added to double shot.
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("projectile").Length);
    }

    [Fact]
    public void RocketExplodesOnAnEnemyAndTheExplosionCostsItExplosionDamage()
    {
        GameObject enemy = OverSpawn("WaveEnemy");
        enemy.GetComponent<EnemyHealth>().health = 8;
        Play("3 RocketButton");
        Assert.Equal(1f, ship.rockets);
        Assert.Null(GameObject.FindGameObjectWithTag("rocket"));
        GameObject explosion = GameObject.FindGameObjectWithTag("explosion");
        // Health goes from 8 to 3 over the rocket hit and its explosion, and the stock of 2
        // rockets falls to 1.
        Assert.Equal(3, enemy.GetComponent<EnemyHealth>().health);
        Play("30");
        // 30 frames are the explosion's 0.5 s.
        Assert.False(explosion);
    }

    [Fact]
    public void DashRaisesMaxVelocityForItsDurationWithTheSpecialFlame()
    {
        Play("1 DashButton");
        Assert.Equal(0f, ship.dashs);
        // dashPower 2 doubles maxVelocity from 5 to 10 and shows one special flame.
        Assert.Equal(10f, ship.maxVelocity);
        Assert.Single(Drawn("SpecialFlame"));
        // 31 frames cover dashDuration 0.5 s, or 30 frames, plus one.
        Play("31");
        Assert.Equal(5f, ship.maxVelocity);
        Assert.Empty(Drawn("SpecialFlame"));
    }

    [Fact]
    public void ShieldsStackAndOneExpiresEachShieldDuration()
    {
        ship.shields = 2f;
        Play("1 ShieldButton");
        Play("1 ShieldButton");
        Assert.Equal(2f, ship.shieldCount);
        // Two presses stack two shields, yet one Shield sprite is drawn.
        Assert.Single(Drawn("Shield shield"));
        // 180 frames are shieldDuration 3 s; the second shield ends within the next 181.
        Play("180");
        Assert.Equal(1f, ship.shieldCount);
        Play("181");
        Assert.Equal(0f, ship.shieldCount);
        Assert.Empty(Drawn("Shield shield"));
    }

    [Fact]
    public void EnemyContactCostsHealthAndTheLastRestartsTheLevel()
    {
        GameObject enemy = Enemy("WaveEnemy");
        enemy.transform.position = ship.transform.position;
        Play("1");
        Assert.False(enemy);
        // The enemy is destroyed by the contact, and health falls from 3 to 2, which the slider of
        // maximum 3 shows as 2.
        Assert.Equal(2, ship.health);
        Assert.Equal(2f, ship.mySlider.value);

        ship.health = 1;
        Enemy("Hunter").transform.position = ship.transform.position;
        Play("1");
        // At the last point of health the ship is destroyed and the level reloads at the end of
        // that frame, so Tagged finds a new ship with health 3.
        Assert.False(ship);
        Assert.Equal(3, Tagged<Ship>("Player").health);
    }

    [Fact]
    public void GaugesShowStocksAsFractionsOfTheirMaxima()
    {
        ship.movement = 0.5f;
        Play("1 ProjectileButton");
        // Ammunition 4/10 after one shot, rockets 2/4, shields 1/3, dashes 1/3 and movement 0.5/1;
        // Health is left out because it shows health itself.
        Assert.Equal(new[] { "Ammunition slider 0.40", "Rockets slider 0.50", "ShieldGauge slider 0.33", "Boost slider 0.33", "Fuel slider 0.50" },
            Engine.Draw().Where(l => l.Contains("slider") && !l.StartsWith("Health")));
    }

    [Fact]
    public void ThrusterCyclesThreeFlameFrames()
    {
        // frametime 0.1 s is 6 frames; after 3, 10, 16 and 23 frames in total, the three flames
        // show in turn and the first returns.
        foreach ((string frames, string flame) in new[] { ("3", "Flame1"), ("7", "Flame2"), ("6", "Flame3"), ("7", "Flame1") })
        {
            Play(frames);
            Assert.Equal(flame, Assert.Single(Drawn("Flame")).Split(' ')[0]);
        }
    }

    [Fact]
    public void EnemiesScrollInActivateAndLeaveBelowTheScreen()
    {
        GameObject wave = Enemy("WaveEnemy"), scrolling = Enemy("ScrollingEnemy");
        Play("60");
        // 60 frames at a scroll speed of 1 carry the enemy from y 11 to 10.
        Assert.Equal(10f, wave.transform.position.y, 2);
        Assert.Equal(1f, wave.GetComponent<ScrollMover>().scrollSpeed);
        wave.transform.position = new Vector3(0f, 8f, 0f);
        Play("1");
        Assert.Equal(0f, wave.GetComponent<ScrollMover>().scrollSpeed);
        scrolling.transform.position = new Vector3(3f, 8f, 0f);
        Play("30");
        // Being scrollable, this enemy keeps scrolling after it activates, while the wave enemy
        // has stopped and drifted to negative x.
        Assert.Equal(1f, scrolling.GetComponent<ScrollMover>().scrollSpeed);
        Assert.True(wave.transform.position.x < 0f);
        scrolling.transform.position = new Vector3(3f, -19.99f, 0f);
        // Two frames from y -19.99 take it out below the screen, where it is destroyed.
        Play("2");
        Assert.False(scrolling);
    }

    [Fact]
    public void ProjectilesAndRocketsDamageEnemies()
    {
        GameObject wave = OverSpawn("WaveEnemy");
        wave.GetComponent<EnemyHealth>().health = 2;
        Play("2 ProjectileButton");
        // One projectile costs one point of health, and the shot is used up on contact.
        Assert.Equal(1, wave.GetComponent<EnemyHealth>().health);
        Assert.Null(GameObject.FindGameObjectWithTag("projectile"));
        Object.Destroy(wave);
        Play("15");

        GameObject twoHit = OverSpawn("ScrollingEnemy");
        Play("2 ProjectileButton");
        Assert.Equal(1, twoHit.GetComponent<TwoHitEnemy>().health);
        twoHit.GetComponent<TwoHitEnemy>().health = 2;
        Play("2 RocketButton");
        // A rocket finishes a two-hit enemy at health 2 and, unlike on WaveEnemy, leaves no
        // explosion.
        Assert.False(twoHit);
        Assert.Null(GameObject.FindGameObjectWithTag("explosion"));
    }

    [Fact]
    public void MagnetProjectileFliesAtTheNearestEnemyInsideThePlayArea()
    {
        ship.powerUpMagnetIsActive = true;
        Enemy("WaveEnemy").transform.position = new Vector3(3f, 5f, 0f);
        Play("20 ProjectileButton");
        // (3, 5) lies above yMax 0, outside the play area, so the shot keeps rising straight at x
        // 0.
        Assert.Equal(0f, GameObject.FindGameObjectWithTag("projectile").transform.position.x);

        ship.xMin = -1f;
        Enemy("WaveEnemy").transform.position = new Vector3(-2f, -4f, 0f);
        Enemy("MirroredEnemy").transform.position = new Vector3(3f, -1f, 0f);
        Play("10 ProjectileButton");
        // The wave enemy at (-2, -4) is nearer the spawn (0, -5) but left of xMin -1, so the shot
        // turns toward the mirrored enemy at (3, -1).
        Assert.True(GameObject.FindGameObjectsWithTag("projectile").Last().transform.position.x > 0.5f);
    }

    [Fact]
    public void PowerUpsAreCollectedOnContactWithThePlayer()
    {
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
        // Enemies are removed so that none hits the parked ship; each pair is an x under one
        // power-up and the frames it waits there.
        foreach ((float x, string frames) in new[] { (-6f, "560"), (-2f, "120"), (2f, "180"), (6f, "180"), (0f, "180") })
        {
            ship.transform.position = new Vector3(x, 0f, 0f);
            Play(frames);
        }
        Assert.True(ship.powerUpDoubleShotIsActive && ship.powerUpTripleShotIsActive && ship.powerUpMagnetIsActive);
        Assert.True(ship.powerUpPerfectIsActive && ship.powerUpLifeIsActive);
        // No line draws the powerup sprite, so all five were taken.
        Assert.DoesNotContain(Engine.Draw(), l => l.Contains("powerup"));
    }

    [Fact]
    public void RythmClockCountsTactsStartsTheSoundtrackAndSwapsMovement()
    {
        Play("1");
        // The Move and Shoot patterns each have a note at tact 0, sixteenth 0, so two notes appear
        // on the first frame.
        Assert.Equal(2, Drawn("Note(Clone)").Length);
        Play("29");
        Assert.False(manager.soundtrack.isPlaying);
        Play("10");
        Assert.True(manager.soundtrack.isPlaying);
        Play("81");
        // 121 frames in total pass one tact of 2 s, or 120 frames.
        Assert.Equal(1, manager.currentTact);
        Assert.Single(Drawn("TactBar"));
        Play("370");
        // After 491 frames, more than Move's 4 tacts of 480, the movement stock has changed from 1
        // to 0.9.
        Assert.Equal(0.9f, ship.movement, 4);
        Assert.Equal(0.4f, ship.nextMovement);
    }

    [Fact]
    public void NotesFallToTheirHitLineAndTriggerThere()
    {
        Play("2");
        // One frame of fall at 8 units per 120 frames takes lane 1's note from y 9 to 8.93.
        Assert.Contains("Note(Clone) note-move (10.00, 8.93)", Drawn("Note"));
        Play("118");
        Assert.Equal(-1f, manager.events[0]);
        Play("2");
        Assert.Empty(Drawn("Note(Clone) note-move"));
        Assert.True(manager.events[0] >= 0f);
    }

    [Fact]
    public void NoteHitOnTimeIsRatedAndAddsToTheStock()
    {
        Play("120");
        // After 120 frames Shoot's first note reaches the hit line of lane 2, and the press logs
        // the lane number.
        Assert.Contains("2", Log(() => Play("1 NoteButton2")));
        Play("3");
        Assert.Equal("perfect", manager.text2.sprite.name);
        // A perfect rating pays effectPerNote 1 at factor 1, raising 5 projectiles to 6.
        Assert.Equal(6f, ship.projectiles);
    }

    [Fact]
    public void ActivatorQueuesPatternsInsteadOfFiring()
    {
        Play("1 ActivatorButton RocketButton ProjectileButton");
        Assert.Equal(2f, ship.rockets);
        Assert.Equal(5f, ship.projectiles);
        // Neither rockets nor projectiles are spent, and one indicator shows the queued pattern.
        Assert.Equal(new[] { "Indicator2" }, Drawn("Indicator").Select(l => l.Split(' ')[0]));
        Play("1 ActivatorButton RocketButton");
        Assert.Empty(Drawn("Indicator"));
    }

    [Fact]
    public void SectionsMarkTheFuelGaugeFromItsRightEdge()
    {
        float[] marks = { -9f, -10f, -11f, -12f };
        // "SectionMark(Clone) mark (-9.00, -9.00)" splits at '(' and ',' into four parts, and the
        // third, -9.00, is the x.
        float[] Marks() => Drawn("SectionMark").Select(l => float.Parse(l.Split('(', ',')[2])).ToArray();
        Play("1");
        Assert.Equal(marks, Marks());

        // Anchored elsewhere on its canvas, the gauge is still where it is drawn, and so are its marks.
        Slider fuel = ship.GetComponent<SliderDisplay>().Fuel;
        fuel.GetComponent<RectTransform>().anchoredPosition = new Vector2(40f, 30f);
        Sections again = fuel.gameObject.AddComponent<Sections>();
        again.Slider = fuel; again.Section = fuel.GetComponent<Sections>().Section; again.Count = 4;
        Play("1");
        Assert.Equal(marks.Concat(marks), Marks());
    }

    [Fact]
    public void RythmTriggerLogsItsPoints()
    {
        // The object is active, so its Awake runs before trigger prints the points.
        Assert.Equal("3" + Environment.NewLine, Log(() => new GameObject("Trigger").AddComponent<RythmTrigger>().trigger(3f)));
    }
}
