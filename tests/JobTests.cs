/*
 * Plays the game's scenes through the console player and checks what each job leaves behind in the
 * scene. Each test opens a scene with Player.Open, drives it with text commands (wait, key, mouse,
 * click, hold, look, slider, button, gizmos) sent through Play, then looks objects up by name or
 * component type to assert on texts, positions, volumes and colours. Until steps single engine
 * frames for events whose timing is not fixed, and Output captures what the commands print to the
 * console. Some static values outlive a test, so the tests that rely on them set them explicitly:
 * an enemy count, the music volume and the quitting flag.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of ../shared/JOBS.md, played on the console player's scenes, then the rules they rest on.</summary>
public class JobTests
{
    static void Play(params string[] commands)
    {
        // Player.Run reports failure by returning false, and the command text becomes the
        // assertion message, so the test stops at the first command the player could not carry
        // out.
        foreach (string command in commands) Assert.True(Player.Run(command), command);
    }

    /// <summary>Plays frames until the condition holds, for 30 seconds at most.</summary>
    static void Until(Func<bool> condition)
    {
        // The 1500 frames make the 30 seconds of the summary, 0.02 s a frame. The condition is
        // checked once more after the loop, so a timeout fails the test instead of passing
        // silently.
        for (int i = 0; i < 1500 && !condition(); i++) Engine.Frame();
        Assert.True(condition());
    }

    /// <summary>
    /// Gives null rather than throwing when no object of that name is found, which lets tests
    /// assert that a screen or message is absent.
    /// </summary>
    static string Text(string name) => GameObject.Find(name)?.GetComponent<TextMeshProUGUI>().text;
    static T Find<T>() => Object.FindObjectOfType<T>();
    /// <summary>
    /// The array keeps the order FindObjectsOfType returns, and the wave test compares it against
    /// spawn order.
    /// </summary>
    static string[] Enemies() => Object.FindObjectsOfType<EnemyScript>().Select(e => e.gameObject.name).ToArray();
    /// <summary>
    /// Looks through every loaded object, prefabs included; First throws when no object has the
    /// name.
    /// </summary>
    static GameObject Prefab(string name) => Engine.objects.First(o => o.name == name);

    static string Output(params string[] commands)
    {
        // Console.Out is put back in finally, so a failing command does not leave later tests
        // writing into this buffer.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Play(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// The two numbers land as world x and z: "0 2" builds at (0, 0.5, 2) in the tests below.
    /// </summary>
    static void Build(string mouse) => Play("mouse " + mouse, "click");

    [Fact]
    public void ALaunchesTheNextWaveAndItsEnemiesAppearOnSchedule()
    {
        Player.Open("GameScene");
        Play("wait 0.2", "key A");
        Assert.Equal("Vague:1/3", Text("Vague"));
        // The first enemy is there 0.5 s after A and each further one 1 s later, Ennemi1, Ennemi2,
        // then Ennemi1 again.
        Play("wait 0.5");
        Assert.Equal(new[] { "Ennemi1(Clone)" }, Enemies());
        Play("wait 1");
        Assert.Equal(new[] { "Ennemi1(Clone)", "Ennemi2(Clone)" }, Enemies());
        Play("wait 1");
        Assert.Equal(new[] { "Ennemi1(Clone)", "Ennemi2(Clone)", "Ennemi1(Clone)" }, Enemies());
        // Four presses of A in all still show 3/3, so the counter stops at the wave total.
        Play("key A", "key A", "key A");
        Assert.Equal("Vague:3/3", Text("Vague"));
    }

    [Fact]
    public void ASpawnedWaveShowsItsMessageThatFadesThenHides()
    {
        Player.Open("GameScene");
        Play("wait 0.2", "key A", "wait 3.9");
        // 3.9 s after launch the wave's message has not yet appeared; Until then waits for it
        // without fixing the exact frame.
        Assert.Null(GameObject.Find("Message"));
        Until(() => GameObject.Find("Message") != null);
        TextMeshProUGUI message = Find<FaddingMessage>().GetComponent<TextMeshProUGUI>();
        Assert.Equal("Vague 1 complétée !", message.text);
        Play("wait 1");
        Assert.InRange(message.alpha, 0.4f, 0.6f);
        // The backing image keeps 0.8 of the text's alpha while both fade, and both are gone about
        // 2 s after the message appears.
        Assert.Equal(0.8f * message.alpha, message.transform.GetChild(0).GetComponent<Image>().color.a, 0.02f);
        Play("wait 1.1");
        Assert.Null(GameObject.Find("Message"));
    }

    [Fact]
    public void VictoryShowsOnceWhenAllWavesAreSpawnedAndNoEnemyIsLeft()
    {
        // A new play session: no enemy counted from an earlier one.
        typeof(EnemyScript).GetField("nbrEnnemy", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        Player.Open("GameScene");
        Play("wait 0.2", "key A", "key A", "key A", "wait 10");
        // With enemies still walking, no victory screen is shown, even though all three waves have
        // been launched.
        Assert.Null(GameObject.Find("Victoire"));
        Until(() => Enemies().Length == 0);
        Play("wait 0.1");
        string victory = Text("Texte");
        Assert.Matches("^Vous avez gagné en : [0-9]+ secondes$", victory);
        Play("wait 2");
        // The text is the same two seconds later, so the elapsed seconds are written once and not
        // refreshed.
        Assert.Equal(victory, Text("Texte"));
    }

    [Fact]
    public void TheTimeCountsSecondsWithOneDecimal()
    {
        Player.Open("GameScene");
        Play("wait 1.2");
        Assert.Equal("1.2", Text("Temps"));
    }

    [Fact]
    public void AnEnemyWalksThePathThenCostsItsDamageAndDisappears()
    {
        Player.Open("GameScene");
        Play("wait 0.2", "key A", "wait 0.04");
        Transform enemy = Find<EnemyScript>().transform;
        // These positions fit a speed of 3: from x = -10, one second later x = -7. After 7.04 s
        // the enemy has gone 21 units, which is the 20 of the first segment plus 1 up the second,
        // hence (10, 0, 1).
        Assert.Equal(-10f, enemy.position.x, 0.1f);
        Play("wait 1");
        Assert.Equal(-7f, enemy.position.x, 0.1f);
        Play("wait 6");
        Assert.Equal(new Vector3(10, 0, 1), enemy.position, (a, b) => Vector3.Distance(a, b) < 0.1f);
        Until(() => enemy.gameObject == null);
        // A fill of 0.9 means this enemy cost 10 of a bar of 100.
        Assert.Equal(0.9f, HealthBarGestion.GetHealthBarValue(), 0.001f);
    }

    [Fact]
    public void TheHealthBarFillsWithLifeChangesColourAtItsThresholdsAndDefeatShowsAtZeroOrLess()
    {
        Player.Open("GameScene");
        // The damage accumulates: 50, 51, 75 and 76 give fills of 0.5, 0.49, 0.25 and 0.24. Green
        // holds down to 0.5, yellow from 0.49 down to 0.25, and red below that.
        foreach (var (damage, fill, colour) in new[] { (50, 0.5f, Color.green), (1, 0.49f, Color.yellow), (24, 0.25f, Color.yellow), (1, 0.24f, Color.red) })
        {
            HealthBarGestion.TakeDamage(damage);
            Image bar = Find<HealthBarGestion>().GetComponent<Image>();
            Assert.Equal((fill, colour), (bar.fillAmount, bar.color), (a, b) => Math.Abs(a.Item1 - b.Item1) < 0.001f && a.Item2.Equals(b.Item2));
        }
        Assert.Null(GameObject.Find("DefeatScreen"));
        // This brings the total to 106, past zero life, and only then does the defeat screen
        // appear.
        HealthBarGestion.TakeDamage(30);
        Assert.NotNull(GameObject.Find("DefeatScreen"));
    }

    [Fact]
    public void MoneyShowsItsStartGainsTheGoldOfAKillAndRefusesToGoBelowZero()
    {
        Player.Open("GameScene");
        Assert.Equal("Money : 100", Text("Money"));
        Play("wait 0.2", "key A", "wait 0.1");
        Find<EnemyScript>().ReceiveDamage(10);
        Assert.Equal("Money : 110", Text("Money"));
        // The refused withdrawal leaves the shown amount untouched, and withdrawing exactly the
        // balance is allowed and ends at 0.
        Assert.False(GestionArgent.ChangeMoney(-111));
        Assert.Equal("Money : 110", Text("Money"));
        Assert.True(GestionArgent.ChangeMoney(-110));
        Assert.Equal("Money : 0", Text("Money"));
    }

    [Fact]
    public void AClickOnATowerZoneBuildsATowerForItsPriceAndNothingElsewhereOrWithoutMoney()
    {
        Player.Open("GameScene");
        Build("0 2");
        Assert.Equal(new Vector3(0, 0.5f, 2), Find<towerBase>().transform.position);
        Assert.Equal("Money : 50", Text("Money"));
        // At 50 a tower, the 100 of the start pays for only two. Of these three clicks, exactly
        // one builds, since the count reaches 2 and the money 0.
        Build("3 -3");
        Build("5 2");
        Build("-5 2");
        Assert.Equal(2, Object.FindObjectsOfType<towerBase>().Length);
        Assert.Equal("Money : 0", Text("Money"));
    }

    [Fact]
    public void ATowerShootsAnEnemyInRangeUntilItDiesAndPaysItsGold()
    {
        Player.Open("GameScene");
        Build("0 2");
        Play("wait 2");
        // With no wave launched, the tower has nothing in range and fires nothing.
        Assert.Empty(Object.FindObjectsOfType<projectileBehavior>());
        Play("key A");
        // 60 is the 50 left after building plus the 10 gold of the kill.
        Until(() => Text("Money") == "Money : 60");
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Play("wait 1.1");
        Assert.Null(GameObject.Find("Explosion(Clone)"));

        // A projectile whose focus is destroyed is destroyed too, within 0.04 s.
        GameObject projectile = Object.Instantiate(Prefab("Projectile"), Vector3.zero, Quaternion.identity);
        GameObject target = Find<EnemyScript>().gameObject;
        projectile.GetComponent<projectileBehavior>().setFocus(target);
        Object.Destroy(target);
        Play("wait 0.04");
        Assert.True(projectile == null);
    }

    [Fact]
    public void AFireHitDealsFiveLessAndSlowsByATenthWhileNegativeDamageIsIgnored()
    {
        Player.Open("GameScene");
        Play("wait 0.2", "key A", "wait 1.5");
        EnemyScript enemy = Object.FindObjectsOfType<EnemyScript>().Single(e => e.gameObject.name == "Ennemi2(Clone)");
        for (int hit = 0; hit < 2; hit++)
        {
            GameObject fire = Object.Instantiate(Prefab("ProjectileFeu"), enemy.transform.position, Quaternion.identity);
            fire.GetComponent<projectileBehavior>().setFocus(enemy.gameObject);
            Play("wait 0.04");
        }
        Assert.False(enemy == null);
        // Two slows of a tenth compound: 2 × 0.9 × 0.9 = 1.62, from a base speed of 2 for this
        // enemy.
        Assert.Equal(2 * 0.81f, enemy.GetComponent<FollowPath>().getSpeed(), 0.001f);
        enemy.ReceiveDamage(-5);
        enemy.ReceiveDamage(10);
        Play("wait 0.02");
        // The -5 hit comes before the 10-damage one, and the enemy is gone one frame after the 10.
        Assert.True(enemy == null);
    }

    [Fact]
    public void EOverATowerOpensThenClosesItsMenu()
    {
        Player.Open("GameScene");
        Build("0 2");
        towerMenu menu = Find<towerMenu>();
        Play("key E");
        Assert.True(menu.isOpen());
        Play("key E");
        Assert.False(menu.isOpen());
        // With the mouse moved off the tower, E opens nothing.
        Play("mouse 3 -3", "key E");
        Assert.False(menu.isOpen());
    }

    [Fact]
    public void TheMusicSliderSetsTheMusicAndKeepsItForTheNextScene()
    {
        // The music volume outlives a scene, so it is set first. At a slider value of 0, the game
        // scene plays at 0.125.
        VolumeMusic.ChangeVolume(0);
        Player.Open("GameScene");
        Assert.Equal(0.125f, Camera.main.GetComponent<AudioSource>().volume);
        Player.Open("MainMenuScene");
        Play("slider music 200");
        // The slider value of 200 gives 0.5, and that volume is still in force after the play
        // button loads the game scene.
        Assert.Equal(0.5f, Camera.main.GetComponent<AudioSource>().volume);
        Play("button play", "wait 0.1");
        Assert.Equal(0.5f, Camera.main.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void TheTowerSliderSetsTheShotVolumeAndPlaysThePreviewCappedAtOne()
    {
        Player.Open("MainMenuScene");
        // A slider value of 1000 plays the preview at 1, the cap, while 400 gives the towers a
        // shot volume of 0.5.
        Assert.Contains("Play Apercu at volume 1", Output("slider tower 1000"));
        Play("slider tower 400", "button play");
        Build("0 2");
        Play("key A");
        Until(() => Find<projectileBehavior>() != null);
        Assert.Equal(0.5f, Find<towerBase>().GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void ButtonsSwapScenesEscapeReturnsToTheMenuAndQuitQuits()
    {
        Player.Open("MainMenuScene");
        Play("button play");
        Assert.Equal("GameScene", SceneManager.activeScene);
        Play("key Escape");
        Assert.Equal("MainMenuScene", SceneManager.activeScene);
        Play("button quit");
        Assert.True(Application.isQuitting);
        // The flag is global engine state, so it is cleared for the tests that follow.
        Application.isQuitting = false;
    }

    [Fact]
    public void ZqsdMoveTheRigInItsOwnAxesAndTheRightButtonTurnsBodyAndHead()
    {
        Player.Open("GameScene");
        Transform body = Find<Move>().transform, head = Head.Instance.GetHead();
        // Head.Instance hands back the same transform as the scene's Head component.
        Assert.Same(Find<Head>().transform, head);
        Play("hold Z 0.1", "look 10 0", "hold D 0.02", "look 0 5");
        // The numbers fit a speed of 25 from x = z = 0. Z for 0.1 s goes 2.5 along +Z. Then, after
        // the body has turned 20°, D for 0.02 s goes 0.5 along (cos 20°, 0, -sin 20°), about
        // (0.47, 0, -0.17), giving (0.47, 20, 2.33).
        Assert.Equal(new Vector3(0.47f, 20, 2.33f), body.position, (a, b) => Vector3.Distance(a, b) < 0.01f);
        Assert.Equal(20, body.eulerAngles.y, 0.01f);
        // The head follows the body's 20° yaw, and "look 0 5" tilts it to 350, which is -10°.
        Assert.Equal(new Vector3(350, 20, 0), head.eulerAngles, (a, b) => Vector3.Distance(a, b) < 0.01f);
    }

    [Fact]
    public void TheOlderWaveScriptSpawnsTheFirstWaveWithItsThreeLevels()
    {
        Player.Open("PrototypeScene");
        Play("key A", "wait 6");
        Transform folder = GameObject.Find("Ennemis").transform;
        string[] levels = Enumerable.Range(0, folder.childCount).Select(i => folder.GetChild(i).gameObject.name).ToArray();
        // The ten enemies of wave 1 in order: a level 2 fifth, a level 3 tenth, and level 1 for
        // the rest.
        Assert.Equal(new[] { 1, 1, 1, 1, 2, 1, 1, 1, 1, 3 }.Select(l => $"Niveau{l}(Clone)"), levels);
        // A before the wave is cleared respawns nothing; once its ten are counted killed, A spawns wave 2.
        Play("key A", "wait 1");
        Assert.Equal(10, folder.childCount);
        // Setting the count directly stands in for ten kills.
        Find<EnemyWavesScript>().killedEnemies = 10;
        Play("key A", "wait 0.6");
        // 0.6 s after the second A, the folder holds the first two of wave 2 after the ten of wave
        // 1.
        Assert.Equal(new[] { "Niveau1(Clone)", "Niveau2(Clone)" }, new[] { folder.GetChild(10).gameObject.name, folder.GetChild(11).gameObject.name });
    }

    [Fact]
    public void TheOlderGeneratorMakesEnemiesThatMoveAndDie()
    {
        Player.Open("PrototypeScene");
        Play("wait 2.1");
        Transform first = GameObject.Find("Ennemi 0").transform;
        // The first generated enemy appears by 2.1 s, close to z = 1.
        Assert.InRange(first.position.z, 0.5f, 1.5f);
        Play("wait 2");
        GameObject.Find("Ennemi 1").GetComponent<ennemyMoving>().isDamage(10);
        Play("wait 0.02");
        Assert.Null(GameObject.Find("Ennemi 1"));
        // The first enemy is still alive at 6.8 s and gone by 7.1 s.
        Play("wait 2.7");
        Assert.False(first.gameObject == null);
        Play("wait 0.3");
        Assert.True(first.gameObject == null);
    }

    [Fact]
    public void TheGizmoPassDrawsEachSegmentOfThePath()
    {
        Player.Open("GameScene");
        string[] lines = Output("gizmos").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        // The three path points give two segments, each drawn as one line.
        Assert.Equal(new[] { "Gizmos.DrawLine (-10.00, 0.00, 0.00) (10.00, 0.00, 0.00)", "Gizmos.DrawLine (10.00, 0.00, 0.00) (10.00, 0.00, 10.00)" }, lines);
    }

    [Fact]
    public void WavesAreAnnouncedCompleteInLaunchOrder()
    {
        Player.Open("GameScene");
        Play("wait 0.2", "key A", "key A", "wait 3.5");
        // The spawner at index 1 has already finished, yet the first message still names wave 1,
        // and wave 2's message replaces it one frame later.
        Assert.True(Object.FindObjectsOfType<Spawner>()[1].isWaveFinish);
        Assert.Null(GameObject.Find("Message"));
        Until(() => GameObject.Find("Message") != null);
        Assert.Equal("Vague 1 complétée !", Text("Message"));
        Play("wait 0.02");
        Assert.Equal("Vague 2 complétée !", Text("Message"));
    }

    [Fact]
    public void ThePathSumsItsSegmentsAndGivesTheNextPoint()
    {
        Player.Open("GameScene");
        Path path = Find<Path>();
        // 30 is the 20 of the first segment plus the 10 of the second.
        Assert.Equal(30, path.GetLength());
        Assert.Equal(new Vector3(10, 0, 10), path.NextPoint(new Vector3(10, 0, 0)));
        // A point that lies on no path point gives the first point back.
        Assert.Equal(new Vector3(-10, 0, 0), path.NextPoint(new Vector3(1, 2, 3)));
    }
}
