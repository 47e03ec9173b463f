/*
 * Builds in code, through EngineHost, the prefabs and the three scenes (Village, Lvl1, Donjon)
 * that the game scripts expect. It fills their public fields, private serialized fields, tags,
 * layers and child order. Setup resets the engine and fills the static prefab fields first,
 * because the scene builders read those fields when a scene is built. Start then loads the village
 * and steps frames. Shared helpers make objects under a parent, UI objects with a RectTransform,
 * trigger colliders and sets of audio sources, and the gear booths use parallel arrays indexed by
 * gear.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Does the host's part that Unity's asset files would: builds in code the prefabs and
/// scenes that the scripts look up, with the components, tags, names, child order and fields they
/// read, and registers them with the engine. The tests build their worlds with it too.</summary>
public static class World
{
    /// <summary>
    /// Length of one simulated step in seconds; 1 s of game time is 50 steps.
    /// </summary>
    public const float Frame = 0.02f;
    /// <summary>
    /// Setup stops PartsLayer colliding with BoothLayer; the player's direct children, its armor
    /// zone and the spells go on PartsLayer, the booths on BoothLayer.
    /// </summary>
    public const int PlayerLayer = 8, PartsLayer = 9, BoothLayer = 10;
    /// <summary>
    /// Gear, BoothPlaces and RepairCost share index i: booth i is Gear[i] at BoothPlaces[i],
    /// repaired for RepairCost[i] of wood when i is even and stone when odd.
    /// </summary>
    public static readonly string[] Gear = { "Weapon", "Armor", "Helm", "Boots" };
    public static readonly Vector3[] BoothPlaces = { new Vector3(-20, 0, 10), new Vector3(-10, 0, 20), new Vector3(10, 0, 20), new Vector3(20, 0, 10) };
    public static readonly Vector3 HotelPlace = new Vector3(20, 0, -5);
    public static readonly int[] RepairCost = { 100, 150, 150, 100 };

    /// <summary>
    /// Prefab templates filled by BuildPrefabs and read by the scene builders, so Setup has to run
    /// before any scene is built.
    /// </summary>
    static GameObject row, repairHud, slider, wood, stone, add;
    static GameObject[] spells, ennemies;

    /// <summary>Resets the engine, builds the prefabs and registers the scenes.</summary>
    public static void Setup(string playerPrefsPath)
    {
        EngineHost.Reset();
        EngineHost.PlayerPrefsPath = playerPrefsPath;
        Physics.IgnoreLayerCollision(PartsLayer, BoothLayer);
        BuildPrefabs();
        // These names are the ones SceneManager.LoadScene and the teleporters' lvlName must use.
        EngineHost.RegisterScene("Village", Village);
        EngineHost.RegisterScene("Lvl1", Lvl1);
        EngineHost.RegisterScene("Donjon", Donjon);
    }

    /// <summary>Setup, then the village is loaded and its frames run past playerEntity.LoadGame's
    /// 0.2 s wait, so the first command finds the save loaded.</summary>
    public static void Start(string playerPrefsPath)
    {
        Setup(playerPrefsPath);
        // LoadScene only records the scene; it is built at the end of a step, which Run provides
        // (0.3 s is 15 steps).
        SceneManager.LoadScene("Village");
        Run(0.3f);
    }

    public static void Run(float seconds)
    {
        // Time is rounded to whole steps: 0.3 s gives 15 steps, 1 s gives 50, and a wait under
        // half a step gives none.
        for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) EngineHost.Step(Frame);
    }

    // ---- helpers ----

    /// <summary>An object with its components, under parent.</summary>
    public static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // A child sits at its parent's origin and copies the parent's layer at that moment, so a
        // layer set on the parent later does not reach children already made.
        if (parent != null) { go.transform.SetParent(parent.transform); go.transform.localPosition = Vector3.zero; go.layer = parent.layer; }
        return go;
    }

    static GameObject Ui(string name, GameObject parent, params Type[] components)
    {
        // RectTransform goes first in the list, ahead of the other UI components.
        Type[] all = new Type[components.Length + 1];
        all[0] = typeof(RectTransform);
        components.CopyTo(all, 1);
        return Make(name, parent, all);
    }

    static GameObject Text(string name, GameObject parent, string text)
    {
        GameObject go = Ui(name, parent, typeof(Text));
        go.GetComponent<Text>().text = text;
        return go;
    }

    static GameObject At(this GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Trigger<T>(GameObject go) where T : Collider
    {
        // Adds a collider of the given kind as a trigger and returns it so the caller can size it.
        T c = go.AddComponent<T>();
        c.isTrigger = true;
        return c;
    }

    static AudioSource[] Sounds(GameObject go, int count)
    {
        var sounds = new AudioSource[count];
        // The count of separate AudioSources on one object, returned in the order added, which
        // callers hand out as distinct sounds.
        for (int i = 0; i < count; i++) sounds[i] = go.AddComponent<AudioSource>();
        return sounds;
    }

    /// <summary>Sets a private [SerializeField] field, as Unity's inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        // Only a non-public instance field of that name found on the object's type works; any
        // other name makes GetField return null, and the SetValue call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Ground(float size)
    {
        // A box 1 high centred at y = -0.5, so its top is the plane y = 0 and size is its width in
        // x and z.
        GameObject ground = Make("Ground", null, typeof(BoxCollider)).At(0, -0.5f, 0);
        ground.GetComponent<BoxCollider>().size = new Vector3(size, 1, size);
        return ground;
    }

    // ---- prefabs ----

    static void BuildPrefabs()
    {
        // row is the inventory line: a Row holding one empty Text child.
        row = EngineHost.MakePrefab(null, () =>
        {
            GameObject r = Ui("Row", null);
            Text("Text", r, "");
            return r;
        });
        slider = EngineHost.MakePrefab("Prefabs/Ennemies/EnnemyHealSlider", () => Ui("EnnemyHealSlider", null, typeof(Slider)));
        repairHud = EngineHost.MakePrefab(null, () =>
        {
            GameObject hud = Ui("RepairHud", null);
            GameObject cost = Ui("Cost", hud);
            Text("Label", cost, "Réparer pour");
            Text("Amount", cost, "");
            // Child order is Cost (Label, then Amount), then the Repair button with its Text.
            Text("Text", Ui("Repair", hud, typeof(Button)), "Réparer");
            return hud;
        });
        // Node values are 20 for wood and 15 for stone.
        wood = EngineHost.MakePrefab(null, () => Node("Wood", 20));
        stone = EngineHost.MakePrefab(null, () => Node("Stone", 15));
        BuildSpells();
        ennemies = new GameObject[4];
        string[] names = { "EnnemyMelee", "EnnemyDistant", "MiniBossMelee", "MiniBossDistant" };
        for (int i = 0; i < 4; i++)
        {
            // A copy of i for the lambda, so a builder run after the loop still sees its own kind
            // and not the final i of 4.
            int kind = i;
            // Odd kinds are ranged, and kinds 2 and 3 are mini-bosses with 120 life instead of 45:
            // kind 3 is MiniBossDistant, ranged, 120.
            ennemies[i] = EngineHost.MakePrefab(null, () => Ennemy(names[kind], kind % 2 == 1, kind >= 2 ? 120 : 45));
        }
        // The melee enemy prefab is also the boss's spawner in Donjon.
        add = ennemies[0];
        EngineHost.MakePrefab("Prefabs/Player/Player", Player);
        EngineHost.MakePrefab("Prefabs/Player/UiPlayer", UiPlayer);
        EngineHost.MakePrefab("Prefabs/Player/PlayerCamera", () =>
        {
            GameObject cam = Make("PlayerCamera", null, typeof(Camera), typeof(playerCamera));
            cam.tag = "MainCamera";
            return cam;
        });
        EngineHost.MakePrefab("Prefabs/Player/Menu", () =>
        {
            GameObject root = Make("Menu", null, typeof(menu));
            GameObject ui = Ui("uiMenu", root);
            // Each button calls its menu method by name through a persistent onClick listener:
            // Reset calls resetGame and Quit calls quitGame.
            foreach (var (name, method) in new[] { ("Reset", "resetGame"), ("Quit", "quitGame") })
            {
                GameObject b = Ui(name, ui, typeof(Button));
                Text("Text", b, name);
                EngineHost.AddPersistentListener(b.GetComponent<Button>().onClick, root.GetComponent<menu>(), method);
            }
            // The menu panel starts hidden, and uiMenu hands it to the menu component.
            ui.SetActive(false);
            root.GetComponent<menu>().uiMenu = ui;
            return root;
        });
    }

    static GameObject Node(string kind, int value)
    {
        // A resource node has tag Ressource, a radius 1 capsule, its own AudioSource as the sound,
        // and a Model child with a MeshRenderer.
        GameObject node = Make(kind, null, typeof(CapsuleCollider), typeof(AudioSource), typeof(ressourceEntity));
        node.tag = "Ressource";
        node.GetComponent<CapsuleCollider>().radius = 1;
        var entity = node.GetComponent<ressourceEntity>();
        entity.ressource = kind;
        entity.timeShutDown = 2;
        entity.timeRespawn = 10;
        entity.value = value;
        entity.ressourceSound = node.GetComponent<AudioSource>();
        Make("Model", node, typeof(MeshRenderer));
        return node;
    }

    /// <summary>Spell stats by id: damage, elemental damage, life time, cooldown, stun, element.
    /// Ids 0-4 are the warrior's, 5-9 the hunter's, 10-14 the mage's; 4, 9 and 14 are Fire.</summary>
    static readonly (int dommage, int elem, float life, float couldown, float stun)[] Stats =
    {
        (12, 0, 1, 2, 0.3f), (5, 0, 1, 3, 0), (10, 0, 3, 4, 0), (8, 0, 2, 2, 0), (14, 5, 2, 3, 0),
        (10, 0, 2, 2, 0), (8, 0, 1, 3, 0), (9, 0, 2, 3, 0), (7, 0, 2, 3, 0), (10, 5, 1, 3, 0),
        (9, 0, 2, 2, 0), (0, 0, 3, 5, 0), (12, 0, 2, 3, 0), (0, 0, 3, 6, 0), (12, 5, 2, 4, 0),
    };

    static All_Spell StatsOf(int id)
    {
        var s = Stats[id];
        // Range is 10 for every id; the float life is truncated to int, which loses nothing for
        // the table's whole numbers.
        return new All_Spell
        {
            dommage = s.dommage, range = 10, degat_Elem = s.elem, life_time = (int)s.life, couldown = s.couldown,
            stun = s.stun, type_Elem = id % 5 == 4 ? "Fire" : "Neutre",
        };
    }

    static GameObject SpellObject(string name, int id, Type script)
    {
        GameObject s = Make(name, null, typeof(Rigidbody), typeof(AudioSource), script);
        s.layer = PartsLayer;
        CapsuleCollider c = Trigger<CapsuleCollider>(s);
        // The targeted ids 6, 9 and 14 get a wide radius 15 trigger, and every other id gets
        // radius 1; id 13 alone is tagged Playerbis.
        c.radius = id == 6 || id == 9 || id == 14 ? 15 : 1;
        c.height = 8;
        if (id == 13) s.tag = "Playerbis";
        return s;
    }

    static GameObject LifeSpell(string name, int id, GameObject other)
    {
        GameObject s = SpellObject(name, id, typeof(Life_Spell));
        var spell = s.GetComponent<Life_Spell>();
        spell.All_Spells = StatsOf(id);
        spell.spellSound = s.GetComponent<AudioSource>();
        spell.Other_Spell = other;
        return s;
    }

    static GameObject TargetedSpell(string name, int id)
    {
        GameObject s = SpellObject(name, id, typeof(SpellCible));
        var spell = s.GetComponent<SpellCible>();
        spell.All_Spells = StatsOf(id);
        spell.spellSound = s.GetComponent<AudioSource>();
        return s;
    }

    static void BuildSpells()
    {
        // Ids 6, 9 and 14 are SpellCible spells; each has a projectile prefab, narrowed to radius
        // 1 with its life set to 2 after StatsOf.
        int[] targeted = { 6, 9, 14 };
        var projectiles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Copied per iteration so each builder keeps its own id.
            int id = targeted[i];
            projectiles[i] = EngineHost.MakePrefab(null, () =>
            {
                GameObject p = TargetedSpell("Spell" + id + "Shot", id);
                p.GetComponent<CapsuleCollider>().radius = 1;
                p.GetComponent<SpellCible>().All_Spells.life_time = 2;
                return p;
            });
        }
        spells = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            int id = i;
            // Only ids 7 and 8 get a Split prefab, a LifeSpell of the same id with no further
            // spell; it is made once here and captured by the main prefab's builder.
            GameObject other = id == 7 || id == 8 ? EngineHost.MakePrefab(null, () => LifeSpell("Spell" + id + "Split", id, null)) : null;
            spells[i] = EngineHost.MakePrefab(null, () =>
            {
                // Ids not in targeted become LifeSpells; the three targeted ones all share the
                // same projectiles array.
                if (Array.IndexOf(targeted, id) < 0) return LifeSpell("Spell" + id, id, other);
                GameObject s = TargetedSpell("Spell" + id, id);
                s.GetComponent<SpellCible>().Spell_Cible = projectiles;
                return s;
            });
        }
    }

    static GameObject Ennemy(string name, bool ranged, float life)
    {
        // Enemy prefab: tag Ennemy, a 1x2x1 box, agent speed 6, three death sounds, and the
        // private lifeMax set by reflection.
        GameObject e = Make(name, null, typeof(ennemyEntity), typeof(Animator), typeof(ennemyAnimation), typeof(ennemyControl),
            typeof(NavMeshAgent), typeof(SpriteRenderer), typeof(BoxCollider), typeof(Rigidbody));
        e.tag = "Ennemy";
        e.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        e.GetComponent<NavMeshAgent>().speed = 6;
        e.GetComponent<ennemyEntity>().deadSound = Sounds(e, 3);
        Set(e.GetComponent<ennemyEntity>(), "lifeMax", life);
        // The range child is named by kind: ranged enemies get DistantRange with radius 14, melee
        // ones AggroRange with radius 8; both use spell id 3 and four attack sounds.
        GameObject range = Make(ranged ? "DistantRange" : "AggroRange", e, typeof(ennemyAttack));
        Trigger<CapsuleCollider>(range).radius = ranged ? 14 : 8;
        range.GetComponent<ennemyAttack>().attackSound = Sounds(range, 4);
        range.GetComponent<ennemyAttack>().idSpell = 3;
        return e;
    }

    static GameObject Player()
    {
        GameObject p = Make("Player", null, typeof(playerEntity), typeof(playerInventory), typeof(playerArmor), typeof(playerHelm),
            typeof(playerHotel), typeof(playerControl), typeof(Animator), typeof(animationPlayer), typeof(Spell),
            typeof(NavMeshAgent), typeof(BoxCollider), typeof(Rigidbody));
        p.tag = "Player";
        p.layer = PlayerLayer;
        p.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        // The first sound is the class sound and the second is the move sound.
        AudioSource[] sounds = Sounds(p, 2);
        p.GetComponent<playerEntity>().classSound = sounds[0];
        p.GetComponent<playerControl>().moveSound = sounds[1];
        p.GetComponent<playerControl>().mask = 1;
        p.GetComponent<playerInventory>().newInstance = row;
        // All 15 spell prefabs in id order, so index i is spell id i.
        p.GetComponent<Spell>().MySpells = new MySpell { _spell = spells };
        // Armor zone prefab: its own playerArmor, tag SpellArmor, PartsLayer and a radius 6
        // trigger.
        p.GetComponent<playerArmor>().spell_armor = EngineHost.MakePrefab(null, () =>
        {
            GameObject zone = Make("SpellArmor", null, typeof(playerArmor), typeof(Rigidbody));
            zone.tag = "SpellArmor";
            zone.layer = PartsLayer;
            Trigger<CapsuleCollider>(zone).radius = 6;
            return zone;
        });
        GameObject attack = Make("AttackRange", p, typeof(playerAttack), typeof(AudioSource));
        attack.GetComponent<playerAttack>().aAutoAttack = attack.GetComponent<AudioSource>();
        Trigger<CapsuleCollider>(attack).radius = 4;
        Make("Sprite", p, typeof(SpriteRenderer));
        Trigger<CapsuleCollider>(Make("Boots", p, typeof(playerBoots))).radius = 4;
        GameObject detector = Make("SpawnDetector", p);
        detector.tag = "Respawn";
        Trigger<BoxCollider>(detector).size = new Vector3(30, 10, 30);
        // The children were made after p.layer was set and so took PlayerLayer; this moves each
        // direct child to PartsLayer, while the player itself stays on PlayerLayer.
        foreach (Transform child in p.transform) child.gameObject.layer = PartsLayer;
        return p;
    }

    static GameObject UiPlayer()
    {
        // Layout: a Life slider with Background, Fill and Handle images and Current and Max texts,
        // an empty Ressources node, a SpellBar of 3 books with 4 image slots each, and a FrameTime
        // text.
        GameObject ui = Ui("UiPlayer", null);
        GameObject life = Ui("Life", ui, typeof(Slider));
        foreach (string part in new[] { "Background", "Fill", "Handle" }) Ui(part, life, typeof(Image));
        Text("Current", life, "");
        Text("Max", life, "");
        Ui("Ressources", ui);
        GameObject bar = Ui("SpellBar", ui);
        for (int book = 0; book < 3; book++)
        {
            GameObject b = Ui("Book" + book, bar);
            for (int slot = 0; slot < 4; slot++) Ui("Slot" + slot, b, typeof(Image));
        }
        Text("Text", Ui("FrameTime", ui), "");
        return ui;
    }

    // ---- scenes ----

    /// <summary>The skill slot view buildSkill fills: a description Text, then a Buy Button
    /// holding its price Text.</summary>
    static void SkillSlot(GameObject parent, int pos)
    {
        GameObject slot = Ui("Slot" + pos, parent);
        Text("Description", slot, "");
        Text("Price", Ui("Button", Ui("Buy", slot), typeof(Button)), "");
    }

    static GameObject Button(string name, GameObject parent)
    {
        GameObject b = Ui(name, parent, typeof(Button));
        Text("Text", b, name);
        return b;
    }

    static GameObject Hud(string stuff)
    {
        GameObject hud = Ui("Hud" + stuff, null);
        // The Hotel HUD is one page of 4 skill slots; each gear HUD has 3 class panels, each with
        // 4 element pages of 4 slots, 48 slots in all.
        if (stuff == "Hotel")
        {
            GameObject window = Ui("Window", Ui("Frame", hud));
            Button("Reset", Ui("ResetBar", window));
            GameObject slots = Ui("Slots", Ui("Page", Ui("List", window)));
            for (int pos = 0; pos < 4; pos++) SkillSlot(slots, pos);
            return hud;
        }
        string[] classes = { "Warrior", "Hunter", "Mage" }, elements = { "Neutre", "Fire", "Ice", "Thunder" };
        GameObject tabs = Ui("Classes", hud), panels = Ui("Panels", hud);
        for (int i = 0; i < 3; i++)
        {
            Button(classes[i], tabs);
            GameObject panel = Ui(classes[i], panels);
            Button("Reset", Ui("ResetBar", panel));
            GameObject elems = Ui("Elements", panel);
            GameObject elemTabs = Ui("Tabs", elems), pages = Ui("Pages", elems);
            for (int j = 0; j < 4; j++)
            {
                Button(elements[j], elemTabs);
                GameObject page = Ui(elements[j], pages);
                for (int pos = 0; pos < 4; pos++) SkillSlot(page, pos);
                // Only the first element page of each class and the first class panel start
                // active; inactive ones are left out of the show command's output.
                page.SetActive(j == 0);
            }
            panel.SetActive(i == 0);
        }
        return hud;
    }

    static GameObject Booth(string stuff, Vector3 place)
    {
        // A booth is a buildSkill on BoothLayer with a 6x4x6 trigger, its HUD built without a
        // parent, three sounds in the order buy, change, open/close, and a Building child.
        GameObject booth = Make(stuff, null, typeof(buildSkill)).At(place.x, place.y, place.z);
        booth.layer = BoothLayer;
        Trigger<BoxCollider>(booth).size = new Vector3(6, 4, 6);
        var skill = booth.GetComponent<buildSkill>();
        skill.stuff = stuff;
        skill.instanceHud = Hud(stuff);
        AudioSource[] sounds = Sounds(booth, 3);
        skill.buySound = sounds[0];
        skill.changeSound = sounds[1];
        skill.openCloseSound = sounds[2];
        Make("Building", booth, typeof(MeshRenderer));
        return booth;
    }

    static GameObject Teleporter(string level, float x, float z)
    {
        GameObject tp = Make("Tp" + level, null, typeof(tpScript)).At(x, 0, z);
        tp.GetComponent<tpScript>().lvlName = level;
        Trigger<BoxCollider>(tp).size = new Vector3(3, 4, 3);
        return tp;
    }

    static void Village()
    {
        var village = Make("GestionnaireVillage", null, typeof(AudioSource), typeof(gestionnaireVillage)).GetComponent<gestionnaireVillage>();
        village.soundTrack = village.GetComponent<AudioSource>();
        Make("GestionnaireInstance", null, typeof(DataJson));
        Ground(200);
        for (int i = 0; i < 4; i++)
        {
            GameObject booth = Booth(Gear[i], BoothPlaces[i]);
            // Building is the booth's only child, since the HUD has no parent, so index 0 finds
            // it; the four gear booths hide it, and the hotel keeps it.
            booth.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            var entity = booth.AddComponent<buildEntity>();
            entity.linkUibuild = booth;
            entity.nameBuild = "Build" + Gear[i];
            entity.repairHud = repairHud;
            entity.reBuild = booth.AddComponent<AudioSource>();
            // One resource per booth: for example, i = 1 is Armor at (-10, 0, 20), repaired for
            // 150 Stone.
            entity.numberRessource = new[] { RepairCost[i] };
            entity.typeRessource = new[] { i % 2 == 0 ? "Wood" : "Stone" };
        }
        Booth("Hotel", HotelPlace);
        Teleporter("Lvl1", -20, -15);
        Teleporter("Donjon", 0, -25);
    }

    static void Lvl1()
    {
        var manager = Make("GestionnaireLvl1", null, typeof(AudioSource), typeof(gestionnaireLvl1)).GetComponent<gestionnaireLvl1>();
        manager.nameLevel = "Lvl1";
        manager.soundTrack = manager.GetComponent<AudioSource>();
        Text("Text", Ui("Panel-time", null), "");
        Ui("UiEnnemy", null);
        Ground(300);
        var global = Make("EnnemySpawnGlobal", null, typeof(ennemySpawnGlobal)).GetComponent<ennemySpawnGlobal>();
        // Both sets of percentages add up to 100: 50 + 30 + 15 + 5 by kind and 40 + 20 + 20 + 20
        // by element.
        global.meleePct = 50; global.distPct = 30; global.minibossMeleePct = 15; global.minibossDistPct = 5;
        global.physicalPct = 40; global.firePct = 20; global.lightningPct = 20; global.icePct = 20;
        global.minRandSpawnlargeZone = 3; global.maxRandSpawnlargeZone = 6;
        global.minRandSpawnlittleZone = 2; global.maxRandSpawnlittleZone = 4;
        global.minRandSpawnMinibossZone = 1; global.maxRandSpawnMinibossZone = 2;
        Vector3[] zones = { new Vector3(0, 0, 25), new Vector3(-30, 0, 20), new Vector3(0, 0, 70) };
        for (int level = 1; level <= 3; level++)
        {
            // Zone levels 1 to 3 sit at zones[level - 1] under the global spawner, each scaled
            // 20x1x20 with its trigger box left at its default size.
            GameObject zone = Make("Zone" + level, global.gameObject, typeof(ennemySpawn)).At(zones[level - 1].x, 0, zones[level - 1].z);
            zone.transform.localScale = new Vector3(20, 1, 20);
            Trigger<BoxCollider>(zone);
            var spawn = zone.GetComponent<ennemySpawn>();
            spawn.ennemy = ennemies;
            spawn.typePercentage = new float[4];
            spawn.distPercentage = new float[4];
            spawn.speedRepop = 20;
            // zoneLevel is private, so it is set by reflection like lifeMax.
            Set(spawn, "zoneLevel", level);
        }
        var resources = Make("RessourceSpawnGlobal", null, typeof(ressourceSpawnGlobal)).GetComponent<ressourceSpawnGlobal>();
        resources.minRandSpawnWoodZone = resources.minRandSpawnStoneZone = 3;
        resources.maxRandSpawnWoodZone = resources.maxRandSpawnStoneZone = 6;
        foreach (var (name, node, x) in new[] { ("WoodZone", wood, 18f), ("StoneZone", stone, -18f) })
        {
            // Spawner is the child of WoodZone or StoneZone under RessourceSpawnGlobal, at x = 18
            // for wood or -18 for stone, and z = -5.
            GameObject spawner = Make("Spawner", Make(name, resources.gameObject), typeof(ressourceSpawn)).At(x, 0, -5);
            spawner.transform.localScale = new Vector3(10, 1, 10);
            Trigger<BoxCollider>(spawner);
            spawner.GetComponent<ressourceSpawn>().resrc = node;
            spawner.GetComponent<ressourceSpawn>().speedRepop = 10;
        }
        Teleporter("Village", 0, -30);
    }

    static void Donjon()
    {
        Make("GestionnaireDonjon", null, typeof(gestionnaireDonjon));
        Ui("UiEnnemy", null);
        Ground(200);
        GameObject boss = Make("Boss", null, typeof(bossEntity), typeof(Animator), typeof(ennemyAnimation), typeof(NavMeshAgent),
            typeof(BoxCollider), typeof(Rigidbody)).At(0, 0, 30);
        boss.tag = "Ennemy";
        boss.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        boss.GetComponent<NavMeshAgent>().speed = 5;
        // The boss's spawner is add, the melee enemy prefab; its private lifeMax is 90.
        boss.GetComponent<bossEntity>().spawner = add;
        Set(boss.GetComponent<bossEntity>(), "lifeMax", 90f);
        GameObject range = Make("BossRange", boss, typeof(bossAttack));
        Trigger<CapsuleCollider>(range).radius = 12;
        range.GetComponent<bossAttack>().attackSound = Sounds(range, 3);
        GameObject points = Make("SpawnerMob", null).At(0, 0, 30);
        // Four corner points around SpawnerMob at (0, 0, 30): i = 0 at local (-10, 0, -10), 1 at
        // (-10, 0, 10), 2 at (10, 0, -10) and 3 at (10, 0, 10).
        for (int i = 0; i < 4; i++) Make("Point" + i, points).At(i < 2 ? -10 : 10, 0, i % 2 == 0 ? -10 : 10);
    }
}
