/*
 * Checks gameplay rules by driving a level set up by the LevelTest base. Some tests call the
 * note-trigger methods directly, and others pass Play strings made of a count and optional input
 * names. Each test then reads state on the ship and manager, or what Drawn reports was drawn.
 */
using UnityEngine;
using Xunit;

public class RuleTests : LevelTest
{
    [Fact]
    public void SuccessRatesTheGapAndStocksClampButDashes()
    {
        var stuff = new NoteTriggerStuff { myManager = manager, button = 3, effect = rythmEffect.Rocket, effectPerNote = 1f };
        ship.rockets = 0f;
        // With effectPerNote 1, the expected stock rises by 0.75 for good, 1 for perfect and 0.5
        // for ok. The last perfect leaves it at 4, so 4 is the cap.
        foreach ((float gap, string rating, float rockets) in new[] { (0.25f, "good", 0.75f), (0.75f, "perfect", 1.75f), (1.25f, "good", 2.5f), (1.3f, "ok", 3f), (0.5f, "perfect", 4f), (0.5f, "perfect", 4f) })
        {
            stuff.success(gap);
            Assert.Equal(rating, manager.text3.sprite.name);
            Assert.Equal(rockets, ship.rockets);
        }
        // From 4, a rocket fail lowers the stock to 3.75 and shows the miss rating.
        stuff.fail(rythmEffect.Rocket, 1f);
        Assert.Equal(3.75f, ship.rockets);
        Assert.Equal("miss", manager.text3.sprite.name);

        stuff.effect = rythmEffect.Dash;
        ship.dashs = ship.maxDashs;
        stuff.success(0.5f);
        // Dashes are already at maxDashs, yet one success still adds one, so dashes are not
        // clamped.
        Assert.Equal(ship.maxDashs + 1f, ship.dashs);
    }

    [Fact]
    public void UnmatchedPressIsDroppedAndAnExpiredNoteFails()
    {
        Play("1 NoteButton3");
        Play("15");
        // A press on button 3 with no note to match leaves slot 2 at -1.
        Assert.Equal(-1f, manager.inputs[2]);
        Play("118");
        Assert.Equal(1f, ship.nextMovement);
        Play("20");
        // After the note expires, nextMovement drops from 1 to 0.95, and a single miss rating is
        // drawn.
        Assert.Equal(0.95f, ship.nextMovement, 4);
        Assert.Single(Drawn("Rating1 miss"));
        Assert.Empty(Drawn("Rating3"));
        Play("15");
        Assert.Empty(Drawn("Rating1"));
    }

    [Fact]
    public void QueuedPatternSpawnsItsNotesFromTheNextTact()
    {
        Play("1 ActivatorButton ShieldButton");
        Assert.DoesNotContain(manager.rythms, r => r.effect == rythmEffect.Shield);
        Play("122");
        Assert.Contains(manager.rythms, r => r.effect == rythmEffect.Shield);
        // The queued shield note appears only after the next tact starts, and exactly one such
        // note is drawn.
        Assert.Single(Drawn("Note(Clone) note-shield (13.00"));
    }

    [Fact]
    public void SpeedCapFollowsMovement()
    {
        ship.movement = 0.5f;
        Play("60 HorizontalP1=1");
        float x = ship.transform.position.x;
        Play("30 HorizontalP1=1");
        // With movement at 0.5, thirty more frames of held input cover 1.25 units.
        Assert.Equal(1.25f, ship.transform.position.x - x, 2);
    }

    [Fact]
    public void ShieldTakesAnEnemyHitInsteadOfHealth()
    {
        ship.shields = 2f;
        Play("1 ShieldButton");
        Play("170");
        GameObject enemy = Enemy("WaveEnemy");
        enemy.transform.position = ship.transform.position;
        Play("1");
        // Unity's overloaded bool is false here, so the enemy was destroyed by the shield hit.
        Assert.False(enemy);
        Assert.Equal(0f, ship.shieldCount);
        Assert.Equal(3, ship.health);

        // A shield raised after the last one was taken late in its duration lasts a whole one.
        Play("1 ShieldButton");
        Play("60");
        Assert.Equal(1f, ship.shieldCount);
    }

    [Fact]
    public void MirroredEnemyWavesTheOtherWay()
    {
        GameObject wave = Enemy("WaveEnemy"), mirrored = Enemy("MirroredEnemy");
        wave.transform.position = new Vector3(-3f, 8f, 0f);
        mirrored.transform.position = new Vector3(3f, 8f, 0f);
        Play("30");
        Assert.True(wave.transform.position.x < -3f);
        Assert.True(mirrored.transform.position.x > 3f);
    }

    [Fact]
    public void HunterReAimsEachUpdateTimeAndLeavesDownBelowThePlayer()
    {
        GameObject hunter = Enemy("Hunter");
        EnemyMovement movement = hunter.GetComponent<EnemyMovement>();
        hunter.transform.position = new Vector3(4f, 0f, 0f);
        Play("1");
        Vector3 aim = movement.movementDirection;
        // The first aim points with an x to y ratio of 4 to 6.
        Assert.Equal(4f / 6f, aim.x / aim.y, 2);
        ship.transform.position = new Vector3(-6f, -6f, 0f);
        Play("20");
        // The aim stays fixed until the next update time, even though the player has moved.
        Assert.Equal(aim, movement.movementDirection);
        Play("15");
        aim = movement.movementDirection;
        Assert.True(aim.x < -0.8f);
        ship.transform.position = new Vector3(6f, -6f, 0f);
        Play("10");
        Assert.Equal(aim, movement.movementDirection);

        hunter.transform.position = new Vector3(2f, -7f, 0f);
        Play("30");
        // Once below the player, the hunter keeps its x and moves about 2 units down in 30 frames.
        Assert.Equal(2f, hunter.transform.position.x);
        Assert.Equal(-9f, hunter.transform.position.y, 1);
    }
}
