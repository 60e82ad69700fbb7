/*
 * Builds the whole level in code and registers it with the scene manager as scene 0, so that a
 * load runs the builder at the end of a frame. Build makes the camera and inactive prefabs for
 * shots, rockets, explosions, notes and tact bars. It then builds the ship with its child spawns,
 * flames, indicators and gauges, the rhythm manager with its lanes and patterns, and finally the
 * enemies and power-ups. Every object comes from Thing, which names, tags, parents, places and
 * optionally gives it a sprite. Components are linked by assigning objects straight into their
 * public fields, and Instantiate carries the links inside a prefab over to each clone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the level in code as its scene would hold it, registered as scene 0. The art is blank:
/// each sprite has only a name.
/// </summary>
public static class Level
{
    /// <summary>
    /// LoadScene only marks scene 0 as pending, and the zero-time Frame carries that out at its end
    /// by destroying every object from an earlier load and then running Build. A second Load
    /// therefore starts from a fresh level. No script has started yet when Load returns, because
    /// every Start runs on the next frame.
    /// </summary>
    public static void Load()
    {
        SceneManager.scenes[0] = Build;
        SceneManager.LoadScene(0);
        Engine.Frame(0f);
    }

    static void Build()
    {
        Thing("MainCamera", 0f, 0f, null, "MainCamera").AddComponent<Camera>().orthographicSize = 10f;

        // Prefabs: inactive templates that Instantiate copies.
        GameObject projectile = Prefab("Projectile", "projectile", "projectile", 0.2f, 0.5f);
        ProjectileMovement projectileMovement = projectile.AddComponent<ProjectileMovement>();
        projectileMovement.acceleration = 40f; projectileMovement.maxVelocity = 15f;
        GameObject rocket = Prefab("Rocket", "rocket", "rocket", 0.4f, 0.8f);
        ProjectileMovement rocketMovement = rocket.AddComponent<ProjectileMovement>();
        rocketMovement.acceleration = 20f; rocketMovement.maxVelocity = 10f;
        GameObject explosion = Prefab("Explosion", "explosion", "explosion", 3f, 3f);
        // At 60 frames a second, 0.5 s is the 30 frames after which the rocket test finds the
        // explosion gone.
        explosion.AddComponent<ExplosionSelfDestruct>().ExplosionTime = 0.5f;
        // Width 0 gives no collider, so tact bars, notes and section marks never take part in
        // contacts.
        GameObject tactBar = Prefab("TactBar", "tactbar", "Untagged", 0f, 0f);
        tactBar.AddComponent<RythmMove>();
        GameObject note = Prefab("Note", "note", "Untagged", 0f, 0f);
        NoteTrigger noteTrigger = note.AddComponent<NoteTrigger>();
        // On each cloned note this reference points at the clone's own NoteTrigger, because
        // Instantiate redirects references to the original's components onto the copies.
        note.AddComponent<RythmMove>().trigger = noteTrigger;
        noteTrigger.move = Art("note-move"); noteTrigger.shoot = Art("note-shoot"); noteTrigger.rocket = Art("note-rocket");
        noteTrigger.shield = Art("note-shield"); noteTrigger.dash = Art("note-dash");
        GameObject sectionMark = Prefab("SectionMark", "mark", "Untagged", 0f, 0f);

        // The ship, its children and its gauges.
        GameObject player = Thing("Player", 0f, -6f, "ship", "Player");
        // A plain 1 by 1 box, the size a Collider2D starts with.
        player.AddComponent<Collider2D>();
        Ship ship = player.AddComponent<Ship>();
        SliderDisplay display = player.AddComponent<SliderDisplay>();
        Thruster thruster = player.AddComponent<Thruster>();
        // The maximum 3 equals the starting health, so this slider shows the health itself: 2
        // after one hit, not a fraction.
        ship.mySlider = Gauge("Health", -16f, 3f);
        ship.health = 3;
        ship.maxMovement = 1f; ship.nextMovement = 1f;
        ship.maxVelocity = 5f; ship.accelerationFactor = 20f; ship.DragFactor = 10f;
        // The ship stays inside x -8..8 and y -9..0; the first test sees it stop at (8, 0).
        ship.xMin = -8f; ship.xMax = 8f; ship.yMin = -9f; ship.yMax = 0f;
        // A child at local (0, 1), so with the ship at (0, -6) shots leave from (0, -5).
        ship.projectileObject = projectile; ship.projectileSpawn = Thing("ProjectileSpawn", 0f, 1f, null, "Untagged", player);
        ship.projectiles = 5f; ship.maxProjectiles = 10f;
        ship.rocketObject = rocket; ship.rocketSpawn = Thing("RocketSpawn", 0f, 1f, null, "Untagged", player);
        ship.rockets = 2f; ship.maxRockets = 4f;
        // Through Sprite this renderer draws a sprite named shield; the flames and indicators
        // below likewise draw flame, specialflame and indicator.
        ship.myShield = Sprite("Shield", 0f, 0f, player); ship.shieldDuration = 3f; ship.shields = 1f; ship.maxShield = 3f;
        ship.dashs = 1f; ship.maxDashs = 3f; ship.dashDuration = 0.5f; ship.dashPower = 2f;
        ship.powerUpDoubleShotOffsetX = 0.3f; ship.powerUpTripleShotOffsetX = 0.4f; ship.powerUpTripleShotOffsetY = 0.3f;
        ship.powerUpMagnetRadius = 6f;
        ship.repair1 = Sprite("Indicator1", -0.6f, -0.8f, player); ship.repair2 = Sprite("Indicator2", -0.2f, -0.8f, player);
        ship.repair3 = Sprite("Indicator3", 0.2f, -0.8f, player); ship.repair4 = Sprite("Indicator4", 0.6f, -0.8f, player);
        thruster.frametime = 0.1f;
        thruster.defaultfire = new[] { Sprite("Flame1", 0f, -0.7f, player), Sprite("Flame2", 0f, -0.7f, player), Sprite("Flame3", 0f, -0.7f, player) };
        thruster.specialfire = new[] { Sprite("SpecialFlame1", 0f, -0.9f, player), Sprite("SpecialFlame2", 0f, -0.9f, player), Sprite("SpecialFlame3", 0f, -0.9f, player) };
        // Maximum 1, so these gauges show stocks as fractions: after one shot the test reads 4 of
        // 10 projectiles as 0.40.
        display.Ammunition = Gauge("Ammunition", -15f, 1f);
        display.Rockets = Gauge("Rockets", -14f, 1f);
        display.Shield = Gauge("ShieldGauge", -13f, 1f);
        display.Boost = Gauge("Boost", -12f, 1f);
        display.Fuel = Gauge("Fuel", -11f, 1f);
        // The anchored position repeats the gauge's position (-11, -9); the sections test moves it
        // and still finds the marks where they were.
        display.Fuel.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(-11f, -9f);
        // Width 4 over Count 4 sections puts the marks 1 unit apart; the test finds them at x -9,
        // -10, -11 and -12, counted from the right edge of a gauge centred on -11.
        display.Fuel.GetComponent<RectTransform>().rect.width = 4f;
        Sections sections = display.Fuel.gameObject.AddComponent<Sections>();
        sections.Slider = display.Fuel; sections.Section = sectionMark; sections.Count = 4;

        // The rhythm: a tact of 240 / tempo = 2 s, and a note falls length units to its hit line in one tact.
        RythmManager manager = Thing("RythmManager", 0f, 0f, null, "RythmManager").AddComponent<RythmManager>();
        manager.TactPrefab = tactBar; manager.NotePrefab = note;
        // At x 12, among the four lanes made below at x 10 to 13.
        manager.TactSpawner = Thing("TactSpawner", 12f, 9f).transform;
        manager.NoteSpawner = new List<Transform>();
        // Lane 1 sits at (10, 9) through lane 4 at (13, 9); two frames in, the note test finds
        // lane 1's note one step of 8/120 units lower, at (10, 8.93).
        for (int lane = 1; lane <= 4; lane++) manager.NoteSpawner.Add(Thing("Lane" + lane, 9f + lane, 9f).transform);
        manager.tempo = 120f; manager.unitsPerTact = 8f; manager.length = 8f;
        manager.late_offset = 0.25f;
        // Wider windows pay smaller factors: 1 for a 0.5 window, 0.75 for 1 and 0.5 for 2. A
        // perfect Shoot hit in the note test raises projectiles from 5 to 6.
        manager.difficulty_perfect = 0.5f; manager.factor_perfect = 1f;
        manager.difficulty_good = 1f; manager.factor_good = 0.75f;
        manager.difficulty_ok = 2f; manager.factor_ok = 0.5f;
        manager.buttons = 4;
        manager.clip = new AudioClip { name = "soundtrack" };
        manager.soundtrack = manager.gameObject.AddComponent<AudioSource>();
        manager.soundtrack.clip = manager.clip;
        // A missed note is shown with the sprite named miss, held in the field bad.
        manager.perfect = Art("perfect"); manager.good = Art("good"); manager.ok = Art("ok"); manager.bad = Art("miss");
        manager.textDuration = 1f;
        // One rating sprite below each lane's x, 10 to 13; until a note is rated, each draws a
        // sprite named rating.
        manager.text1 = Sprite("Rating1", 10f, 0f); manager.text2 = Sprite("Rating2", 11f, 0f);
        manager.text3 = Sprite("Rating3", 12f, 0f); manager.text4 = Sprite("Rating4", 13f, 0f);
        // Notes are (lane, tact counted from 0, sixteenth).
        Rythm move = Pattern("Move", rythmEffect.Move, 4, 0.2f, 1, 0, 0, 1, 2, 0);
        Rythm shoot = Pattern("Shoot", rythmEffect.Shoot, 1, 1f, 2, 0, 0, 2, 0, 8);
        Rythm rocketPattern = Pattern("Rocket", rythmEffect.Rocket, 2, 1f, 3, 0, 4);
        Rythm shield = Pattern("ShieldPattern", rythmEffect.Shield, 2, 1f, 4, 1, 0);
        Rythm dash = Pattern("Dash", rythmEffect.Dash, 2, 1f, 4, 0, 8);
        // Only Move and Shoot run from the start; Rocket, ShieldPattern and Dash go to the
        // activator, which the activator test shows queuing a pattern instead of firing.
        manager.rythms = new List<Rythm> { move, shoot };
        RythmActivator activator = Thing("RythmActivator", 0f, 0f).AddComponent<RythmActivator>();
        activator.fireRythm = shoot; activator.rocketRythm = rocketPattern; activator.shieldRythm = shield; activator.dashRythm = dash;

        // Enemies above the screen that scroll in.
        EnemyMovement wave = Enemy("WaveEnemy", 0f, 11f, explosion);
        wave.transBaseMagnitudeMax = 1.5f; wave.transBaseFrequencyMax = 0.25f; wave.longBaseMagnitudeMax = 0.5f; wave.longBaseFrequencyMax = 0.5f;
        EnemyMovement mirrored = Enemy("MirroredEnemy", -4f, 13f, explosion);
        mirrored.XisFlipped = true; mirrored.transBaseMagnitudeMax = 1.5f; mirrored.transBaseFrequencyMax = 0.25f; mirrored.transModMagnitudeMax = 0.3f; mirrored.transModFrequencyMax = 1f;
        // A null explosion makes Enemy give this one a TwoHitEnemy instead of an EnemyHealth.
        EnemyMovement scroller = Enemy("ScrollingEnemy", 3f, 14f, null);
        scroller.isScrollable = true;
        EnemyMovement hunter = Enemy("Hunter", 5f, 17f, explosion);
        // Setting movementSpeedMax here replaces the 1 that Enemy set.
        hunter.isHunter = true; hunter.hunterUpdateTime = 0.5f; hunter.hunterExitSpeed = 4f; hunter.movementSpeedMax = 3f;

        // Five power-ups at heights 10 to 21; the power-up test parks the ship under each x in
        // turn, and the two MultiShots together give both double and triple shot.
        Bonus("MultiShot", PowerType.MultiShot, -6f, 10f);
        Bonus("MultiShot2", PowerType.MultiShot, -2f, 12f);
        Bonus("Magnet", PowerType.Magnet, 2f, 15f);
        Bonus("RhythmPerfect", PowerType.RhythmPerfect, 6f, 18f);
        Bonus("HealthUp", PowerType.HealthUp, 0f, 21f);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent, or world
    /// coordinates without one. With no sprite name there is no SpriteRenderer, and Draw lists the
    /// object only if it holds a slider.
    /// </summary>
    static GameObject Thing(string name, float x, float y, string sprite = null, string tag = "Untagged", GameObject parent = null)
    {
        var thing = new GameObject(name) { tag = tag };
        thing.transform.parent = parent?.transform;
        thing.transform.localPosition = new Vector3(x, y, 0f);
        if (sprite != null) thing.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        return thing;
    }

    /// <summary>
    /// A sprite is only a name, which Draw prints as the second word of the object's line.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// The name is lowercased, then trailing digits 1 to 4 are cut: Indicator3 gives indicator and
    /// Rating1 gives rating. The sprite name is never null, so GetComponent always finds the
    /// renderer.
    /// </summary>
    static SpriteRenderer Sprite(string name, float x, float y, GameObject parent = null) =>
        Thing(name, x, y, name.ToLowerInvariant().TrimEnd('1', '2', '3', '4'), "Untagged", parent).GetComponent<SpriteRenderer>();

    // Inactive before its scripts are added, so none of them wakes on the template.
    static GameObject Prefab(string name, string sprite, string tag, float width, float height)
    {
        GameObject prefab = Thing(name, 0f, 0f, sprite, tag);
        prefab.SetActive(false);
        // A PolygonCollider2D takes the given box size; a width of 0 leaves the template without
        // one.
        if (width > 0f) prefab.AddComponent<PolygonCollider2D>().size = new Vector2(width, height);
        return prefab;
    }

    static Slider Gauge(string name, float x, float max)
    {
        // Every gauge sits at y -9, and its value starts at 0, the slider's minimum.
        Slider slider = Thing(name, x, -9f).AddComponent<Slider>();
        slider.maxValue = max;
        return slider;
    }

    /// <summary>
    /// The ints are read in threes, so (3, 0, 4) is one note in lane 3 at sixteenth 4 of tact 0. A
    /// count that is not a multiple of three throws IndexOutOfRangeException on the last, partial
    /// group.
    /// </summary>
    static Rythm Pattern(string name, rythmEffect effect, int tacts, float effectPerNote, params int[] notes)
    {
        Rythm pattern = Thing(name, 0f, 0f).AddComponent<Rythm>();
        pattern.effect = effect; pattern.tacts = tacts; pattern.effectPerNote = effectPerNote;
        pattern.notes = new List<Note>();
        for (int i = 0; i < notes.Length; i += 3) pattern.notes.Add(new Note { button = notes[i], tact = notes[i + 1], sixteenth = notes[i + 2] });
        return pattern;
    }

    static EnemyMovement Enemy(string name, float x, float y, GameObject explosion)
    {
        // All enemies share the sprite enemy and the tag Enemy, which the tests search by.
        GameObject enemy = Thing(name, x, y, "enemy", "Enemy");
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Collider2D>();
        enemy.AddComponent<ScrollMover>();
        if (explosion != null) enemy.AddComponent<EnemyHealth>().explosion = explosion;
        else enemy.AddComponent<TwoHitEnemy>();
        EnemyMovement movement = enemy.AddComponent<EnemyMovement>();
        // At activationHeight 8 an enemy stops scrolling: the scroll test sees the scroll speed
        // fall from 1 to 0 once the enemy is placed at y 8.
        movement.activationHeight = 8f; movement.movementDirection = new Vector3(0f, -1f, 0f); movement.movementSpeedMax = 1f;
        return movement;
    }

    static void Bonus(string name, PowerType type, float x, float y)
    {
        // It scrolls with the level and is collected when it touches the player's box.
        GameObject bonus = Thing(name, x, y, "powerup");
        bonus.AddComponent<Collider2D>();
        bonus.AddComponent<ScrollMover>();
        bonus.AddComponent<PowerUp>().myPowerType = type;
    }
}
