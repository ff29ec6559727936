/*
 * Register maps each scene name to a builder, which SceneManager.Load runs inside Engine.Build
 * while Awake is held back, so every field set here is in place before any script wakes. Obj
 * creates a named object at a world position under an optional parent, and Add attaches a
 * component and writes its fields by name through Set, using reflection. Prefabs sit under an
 * inactive holder, out of play, for scripts such as towerBase to clone at run time.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code from the scripts of src/ with their serialized fields set
/// as a scene file would set them.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These keys are the names SceneManager.Load and LoadScene accept; any other name throws
        // when it is looked up.
        SceneManager.scenes["MainMenuScene"] = MainMenuScene;
        SceneManager.scenes["GameScene"] = GameScene;
        SceneManager.scenes["PrototypeScene"] = PrototypeScene;
    }

    static void MainMenuScene()
    {
        MainCamera(null, 0, 10, 0);
        // The object must carry a Slider once the script is added, since its value is set without
        // a null check.
        Add<ChangeVolumeMusique>(Obj("Musique")).GetComponent<Slider>().value = 50;
        Add<controllerVolume>(Obj("VolumeTours")).GetComponent<Slider>().value = 400;
        Add<LoadScene>(Obj("Jouer"));
        Add<QuitGame>(Obj("Quitter"));
    }

    static void GameScene()
    {
        // The camera rig: Move turns the body in yaw, the head carries the camera.
        GameObject body = Obj("Corps", null, 0, 20, 0);
        // Obj parents before it sets the world position, so the head, placed at the body's own (0,
        // 20, 0), ends with a local offset of zero and follows the body exactly.
        GameObject head = Obj("Tete", body.transform, 0, 20, 0);
        Add<Head>(head);
        MainCamera(head.transform, 0, 20, 0);
        // Field values must have the field's exact type: 0.5f and 2f are floats, and an int here
        // would make SetValue throw.
        Add<Move>(body, ("_speed", 0.5f), ("_speedRotation", 2f), ("_head", head.transform));
        Add<LoadScene>(Obj("Scenes"));

        Transform prefabs = Prefabs();
        GameObject[] ennemies = Enemies(prefabs, "Ennemi");
        GameObject ennemi1 = ennemies[0], ennemi2 = ennemies[1], ennemi3 = ennemies[2];
        GameObject projectile = Projectile("Projectile", prefabs, 10, false);
        Projectile("ProjectileFeu", prefabs, 15, true);
        GameObject tower = Obj("Tour", prefabs);
        tower.layer = 9;
        GameObject menu = Obj("Menu", tower.transform);
        menu.SetActive(false);
        Add<towerBase>(tower, ("_value", 50), ("_range", 6f), ("_fireRate", 0.5f), ("_projectile", projectile));
        Add<towerMenu>(tower, ("_menu", menu));
        Add<Collider>(tower);
        // towerBase's Start fetches this AudioSource and plays it on every shot, so the tower
        // needs one.
        Add<AudioSource>(tower);

        Path path = MakePath();
        Transform folder = Obj("Ennemis").transform;
        GameObject wavesObject = Obj("Waves");
        // Each call adds one Spawner child under Waves, so the children's order is the waves'
        // order; here Ennemi1 gets start 0, end 3 and frequence 2 at speed 3, and Ennemi2 a single
        // spawn at 1 at speed 2.
        Wave(wavesObject, path, folder, new[] { Each(0f, 3f, 2f, ennemi1, 3f) }, new[] { Once(1f, ennemi2, 2f) });
        Wave(wavesObject, path, folder, new[] { Each(1f, 1.5f, 1f, ennemi1, 3f) }, new[] { Once(0.5f, ennemi2, 2f) });
        // The third wave has no repeating spawns, so it passes an empty array rather than null,
        // which the List constructor would reject.
        Wave(wavesObject, path, folder, new SpawnEnnemyEachTime[0], new[] { Once(0f, ennemi3, 1.5f), Once(1f, ennemi1, 3f) });

        // The HUD.
        Add<GestionArgent>(Obj("Money"), ("startintMoney", 100));
        PrintWave print = Add<PrintWave>(Obj("Vague"));
        GameObject time = Obj("Temps");
        Add<Timing>(time);
        Add<TextMeshProUGUI>(time);
        FaddingMessage message = Add<FaddingMessage>(Obj("Message"), ("timeFadding", 2f));
        Add<Image>(Obj("Panel", message.transform)).color = new Color(0, 0, 0, 0.8f);
        GameObject victory = Obj("Victoire");
        Add<TextMeshProUGUI>(Obj("Texte", victory.transform));
        // Added after the HUD objects exist, because its fields take references to them.
        Add<waves>(wavesObject, ("_print", print), ("_waveComplete", message), ("_victory", victory));
        // Created active, and Status reports the defeat screen as shown whenever this object is
        // active.
        Obj("DefeatScreen");
        GameObject healthBar = Obj("HealthBar");
        Add<Image>(healthBar);
        Add<HealthBarGestion>(healthBar);

        Add<towerCreator>(Obj("Constructeur"), ("_tower", tower), ("folderTower", Obj("Tours").transform));
        foreach (float x in new[] { 0f, 5f, -5f })
        {
            // With the camera at (0, 20, 0), the stub's downward ray for a mouse at (5, 2) starts
            // at (5, 20, 2) and meets this zone's top face after 19.9 units.
            GameObject zone = Obj("Zone", null, x, 0, 2);
            zone.tag = "towerZone";
            zone.layer = 3;
            Add<Collider>(zone).size = new Vector3(2, 0.2f, 2);
        }
    }

    static void PrototypeScene()
    {
        Transform prefabs = Prefabs();
        GameObject[] levels = Enemies(prefabs, "Niveau");
        Add<EnemyWavesScript>(Obj("Vagues"), ("enemyLevel1", levels[0]), ("enemyLevel2", levels[1]), ("enemyLevel3", levels[2]),
            ("_path", MakePath()), ("folderEnnemy", Obj("Ennemis").transform));
        GameObject ennemi = Obj("Ennemi", prefabs);
        Add<ennemyMoving>(ennemi);
        Add<ennemyGenerator>(Obj("Generateur"), ("ennemy", ennemi));
    }

    static void MainCamera(Transform parent, float x, float y, float z)
    {
        GameObject camera = Obj("Camera", parent, x, y, z);
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        Add<VolumeMusic>(camera);
        // The tower sound's preview, the camera's first child.
        Add<AudioSource>(Obj("Apercu", camera.transform, x, y, z));
    }

    static Path MakePath()
    {
        Path path = Add<Path>(Obj("Path"), ("_listPoint", new List<Vector3>()));
        Obj("Point", path.transform, -10, 0, 0);
        Obj("Point", path.transform, 10, 0, 0);
        Obj("Point", path.transform, 10, 0, 10);
        return path;
    }

    /// <summary>Prefabs stay out of play under an inactive holder.</summary>
    static Transform Prefabs()
    {
        GameObject prefabs = Obj("Prefabs");
        // Inactive in the hierarchy, the prefabs and their children are skipped by searches and
        // frames, so they never Start; Instantiate without a parent puts clones at the root, where
        // they are active.
        prefabs.SetActive(false);
        return prefabs.transform;
    }

    /// <summary>The three kinds of enemy, named name1 to name3, and the explosion they leave.</summary>
    static GameObject[] Enemies(Transform prefabs, string name)
    {
        GameObject explosion = Obj("Explosion", prefabs);
        return new[]
        {
            Enemy(name + 1, prefabs, 10, 10, 10, 3f, explosion),
            Enemy(name + 2, prefabs, 30, 20, 20, 2f, explosion),
            Enemy(name + 3, prefabs, 50, 30, 30, 1.5f, explosion),
        };
    }

    static GameObject Enemy(string name, Transform parent, int hp, int damage, int gold, float speed, GameObject explosion)
    {
        GameObject ennemy = Obj(name, parent);
        // towerBase.Target finds enemies by this tag.
        ennemy.tag = "ennemy";
        Add<EnemyScript>(ennemy, ("_hp", hp), ("_damage", damage), ("_gold", gold), ("explosion", explosion));
        Add<FollowPath>(ennemy, ("_speed", speed));
        Add<Collider>(ennemy);
        return ennemy;
    }

    static GameObject Projectile(string name, Transform parent, int damage, bool fire)
    {
        GameObject projectile = Obj(name, parent);
        Add<projectileBehavior>(projectile, ("_damage", damage), ("isFire", fire));
        Add<Collider>(projectile).size = new Vector3(0.3f, 0.3f, 0.3f);
        return projectile;
    }

    static void Wave(GameObject waves, Path path, Transform folder, SpawnEnnemyEachTime[] each, SpawnEnnemyOnceAt[] once)
    {
        Add<Spawner>(Obj("Spawner", waves.transform), ("_spawnEnnemyEachTime", new List<SpawnEnnemyEachTime>(each)),
            ("_spawnEnnemyOnceAt", new List<SpawnEnnemyOnceAt>(once)), ("_path", path), ("_folderEnnemy", folder));
    }

    static SpawnEnnemyEachTime Each(float start, float end, float frequence, GameObject ennemy, float speed) =>
        Set(new SpawnEnnemyEachTime(), ("_timeStartSpawn", start), ("_timeEndSpawn", end), ("_frequence", frequence), ("_ennemy", ennemy), ("_speed", speed));

    static SpawnEnnemyOnceAt Once(float at, GameObject ennemy, float speed) =>
        Set(new SpawnEnnemyOnceAt(), ("_spawnAt", at), ("_ennemy", ennemy), ("_speed", speed));

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static T Add<T>(GameObject o, params (string field, object value)[] fields) where T : Component => Set(o.AddComponent<T>(), fields);

    static T Set<T>(T target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            // Fields are looked up on T only, so a private field declared in a base class is not
            // found; a name with no matching field gives null, and the call on it throws.
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
        return target;
    }
}
