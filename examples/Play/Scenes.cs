/*
 * Builds the three scenes from GameObjects made by Obj, adding components and setting Inspector
 * values in code. Loading holds a bar and a label. Menu holds the sound toggles and fifteen level
 * buttons. Game holds the hero, fifteen level areas of enemies, vehicles and obstacles, its UI
 * panels and a few prefabs. Animator states on the hero and enemies send animation events to their
 * object and switch hit-box colliders on while they play. Every builder calls Wire last, because
 * Wire can only use objects and prefabs that already exist.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Invector.CharacterController;

namespace Play
{
    /// <summary>
    /// Builds the game's three scenes as the Unity project's scenes hold them: objects, components,
    /// the values the Inspector sets, prefabs and the Animator controllers' states.
    /// </summary>
    public static class Scenes
    {
        // Kills and thrown vehicles that meet each level's cash target (30 a kill, 150 a vehicle).
        static readonly int[] Kills = { 3, 3, 4, 5, 5, 4, 4, 4, 6, 7, 6, 6, 8, 0, 6 };
        /// <summary>
        /// Both arrays are indexed by level minus 1 for levels 1 to 15, so each needs 15 entries.
        /// For example, level 2 gives 3 × 30 + 1 × 150 = 240, and level 14 gets all its cash from
        /// 14 vehicles.
        /// </summary>
        static readonly int[] Vehicles = { 0, 1, 2, 1, 2, 3, 3, 5, 5, 6, 6, 8, 8, 14, 19 };

        /// <summary>
        /// Wire runs after these objects exist; run earlier, any field named LoadingBar or load
        /// would stay null.
        /// </summary>
        public static void Loading()
        {
            var canvas = Obj("Canvas");
            Obj("LoadingBar", canvas).AddComponent<Slider>();
            Obj("load", canvas).AddComponent<Text>();
            Obj("Loading").AddComponent<loading>();
            Wire();
        }

        public static void Menu()
        {
            // LevelUnlock comes first, so its Start saves the first-launch prefs before MainMenuGui reads them.
            var unlock = Obj("LevelUnlock").AddComponent<LevelUnlock>();
            var menu = Obj("MainMenu");
            var gui = menu.AddComponent<MainMenuGui>();
            menu.AddComponent<AudioSource>();
            menu.AddComponent<AudioSource>();
            gui.RateUS = "https://play.google.com/store/apps/details?id=com.example.brawler";
            gui.MoreGames = "https://play.google.com/store/apps/developer?id=Example+Games";
            var canvas = Obj("Canvas");
            foreach (var name in new[] { "MusicOn", "MusicOff", "SoundOn", "SoundOff" }) Obj(name, canvas);
            // Created inactive, so show leaves it and its children out until something calls
            // SetActive(true).
            Obj("Quit", canvas, active: false);
            // The level buttons inherit this panel's inactive state and stay hidden until the
            // panel is activated.
            var levels = Obj("LevelSelectionPanl", canvas, active: false);
            // Assigned here because Wire fills single GameObject, Component and AudioClip fields,
            // not arrays. LevelButtons[0] is Level1 and LevelButtons[14] is Level15, and each has
            // a LockImage child.
            unlock.LevelButtons = Enumerable.Range(1, 15).Select(i =>
            {
                var button = Obj("Level" + i, levels);
                Obj("LockImage", button);
                return button;
            }).ToArray();
            Obj("LoadingImage", canvas).AddComponent<Image>();
            Wire();
        }

        public static void Game()
        {
            var managers = Obj("GameManager");
            var gameManager = managers.AddComponent<GameManager>();
            var sceneManager = managers.AddComponent<SceneManager>();
            managers.AddComponent<AudioSource>();
            Obj("Music", tag: "AudioSource").AddComponent<AudioSource>();
            Obj("Camera", tag: "MainCamera").AddComponent<v3rdPersonCamera>();
            // Set directly, and Wire then leaves these non-null fields alone.
            var hero = Hero();
            gameManager.PlayerScript = hero.GetComponent<PlayerMovement>();
            sceneManager.player = hero;

            var canvas = Obj("Canvas");
            var inGame = Obj("InGamePAnel", canvas);
            Obj("playerHealthBarSlider", inGame).AddComponent<Slider>().value = 100;
            Obj("TimeText", inGame).AddComponent<Text>();
            foreach (var name in new[] { "HudMap", "JoyStick", "Run", "Kick", "Jump" }) Obj(name, inGame);
            // Unlike HudMap to Jump, these controls start inactive and appear only when a script
            // activates them.
            foreach (var name in new[] { "Punch", "BatStrike", "PickUpBtton", "LeftUpperArrow", "LeftBottomArrow", "RightUpperArrow", "RightBottomArrow" }) Obj(name, inGame, active: false);
            Texts(Obj("CashShow", canvas, active: false), "GamePlayScore");
            Texts(Obj("LevelPassedPanel", canvas, active: false), "LCEnemyKillTxt", "LCSwagTxt", "LCPDamageText", "LCCashText", "LCTotalCash");
            Texts(Obj("LevelFailedPanel", canvas, active: false), "LFEnemyKillTxt", "LFSwagTxt", "LFPDamageText", "LFCashText", "LFTotalCash");
            var pause = Obj("PausePanel", canvas, active: false);
            foreach (var name in new[] { "MusicOn", "MusicOff", "SoundOn", "SoundOff" }) Obj(name, pause);
            Texts(Obj("TutarialPanel", canvas, active: false), "LevelDescriptionText");
            // This is a separate panel from TutarialPanel. Wire links each name only to a field
            // spelled the same way.
            var hints = Obj("TaturialPanel", canvas, active: false);
            Texts(hints, "TaturialText");
            Obj("OkButton", hints, active: false);
            Obj("RateUSPanl", canvas, active: false);

            // Each level gets a start point at x = level × 100 (level 3 at (300, 0, 0)) and an
            // area object at the same place, and the area's children are placed relative to it.
            for (int level = 1; level <= 15; level++)
            {
                var start = new Vector3(level * 100, 0, 0);
                Obj($"P{level}Point", position: start).AddComponent<DrawGizmos>();
                // Areas start inactive, so show lists none of their objects and Physics.Step moves
                // none of their rigidbodies until the area is activated.
                var area = Obj("L" + level, position: start, active: false);
                int kills = Kills[level - 1], vehicles = Vehicles[level - 1];
                for (int i = 0; i < kills; i++)
                {
                    // Enemies fan out from −30° to +30°. With 3 kills, i = 0, 1, 2 gives −30°, 0°
                    // and 30° at distances 6, 6.5 and 7. The kills == 1 case avoids dividing by
                    // zero, and level 14 (0 kills) places no enemies.
                    var angle = kills == 1 ? 0 : (-30 + 60f * i / (kills - 1)) * MathF.PI / 180;
                    var distance = 6 + 0.5f * i;
                    // The last enemy is a Hulk from level 13 on, so levels 13 and 15 each have one
                    // and level 14 has none.
                    Enemy(area, new Vector3(MathF.Sin(angle), 0, MathF.Cos(angle)) * distance, level >= 13 && i == kills - 1);
                }
                for (int i = 0; i < vehicles; i++)
                    Vehicle(area, level <= 3 ? "Bike" : i % 3 == 2 ? "Bus" : "Car", new Vector3((i % 3 - 1) * 2f, 0, 10 + 20 * i));
                var barrel = Obj("Barrel", area, new Vector3(-1.5f, 0, -2), "AvoidingObject");
                barrel.AddComponent<Collider>();
                barrel.AddComponent<Rigidbody>();
                Obj("Crate", area, new Vector3(1.5f, 0, -2), "AvoidingObject").AddComponent<Collider>();
            }

            // Wire searches Engine.Prefabs as well as Engine.Objects, so a field named Money can
            // receive this prefab.
            var money = Engine.Prefab(Obj("Money"));
            var pick = money.AddComponent<Collider>();
            pick.isTrigger = true;
            money.AddComponent<MoneyPick>();
            foreach (var name in new[] { "AfterMoney", "Particle", "Explosion", "CrackImage" })
                Engine.Prefab(Obj(name)).AddComponent<DestroyParticle>();
            Wire();
        }

        /// <summary>
        /// Trigger states play once when their parameter is set. Death and pickup are bool states
        /// that repeat while their bool is true. Each event is a pair of seconds into the clip and
        /// the method sent to the hero's components.
        /// </summary>
        static GameObject Hero()
        {
            var hero = Obj("Player", tag: "Player");
            var animator = hero.AddComponent<Animator>();
            hero.AddComponent<Rigidbody>();
            hero.AddComponent<CapsuleCollider>();
            hero.AddComponent<AudioSource>();
            var player = hero.AddComponent<PlayerMovement>();
            hero.AddComponent<vThirdPersonController>();
            player.PickUpRange = 2.5f;
            player.CrackRange = 3;
            player.Thrust = 1000;
            player.Jumpforce = 250;
            Obj("PickUpPoint", hero, new Vector3(0, 0, 1));
            Obj("PickUpLocation", hero, new Vector3(0, 1.5f, 0.5f));
            Obj("CrackEffectLocation", hero);
            Obj("MoneyLocation", hero, new Vector3(0, 0, 0.5f));
            var fist = HitBox(Obj("Fist", hero, new Vector3(0, 0, 1)), 0.8f);
            fist.gameObject.AddComponent<ParticleInisation>();
            var foot = HitBox(Obj("Foot", hero, new Vector3(0, 0, 1)), 0.8f);
            foot.gameObject.AddComponent<ParticleInisation>();
            var bat = HitBox(Obj("Bat", hero, new Vector3(0, 0, 1.2f)), 1f);
            bat.gameObject.AddComponent<BatScript>();
            // The foot collider is on only while kick plays. KickComplete is sent on the frame the
            // clip reaches 0.6 s, and the state is left on the next frame.
            animator.states.Add(new() { name = "kick", parameter = "Kick", trigger = true, length = 0.6f, hitBox = foot, events = new[] { (0.6f, "KickComplete") } });
            animator.states.Add(new() { name = "punch", parameter = "Punch", trigger = true, length = 0.5f, hitBox = fist, events = new[] { (0.5f, "PunchComplete") } });
            // An event at time 0 still fires on the first frame, because entering a state sets its
            // time just below zero.
            animator.states.Add(new() { name = "baseball_strike", parameter = "BatStrike", trigger = true, length = 0.7f, hitBox = bat, events = new[] { (0f, "BatStrike"), (0.7f, "batstrikecomplete") } });
            animator.states.Add(new() { name = "Hit", parameter = "Hit", trigger = true, length = 0.5f, events = new[] { (0f, "SoundEffectOffFnc") } });
            // float.MaxValue means the death clip never ends by time; it lasts as long as the
            // Death bool stays true.
            animator.states.Add(new() { name = "death", parameter = "Death", length = float.MaxValue });
            // While PickUp stays true, the clip restarts every 1.2 s and sends both events again
            // each time.
            animator.states.Add(new() { name = "pickup", parameter = "PickUp", length = 1.2f, events = new[] { (0.4f, "pickupobjectThrowFnc"), (1f, "Throwcomplete") } });
            return hero;
        }

        /// <summary>
        /// The hand's hit box is on only while the attack state plays. Every enemy starts with
        /// Health 3, and only plain enemies get a Hips child with its own Rigidbody.
        /// </summary>
        static void Enemy(GameObject area, Vector3 position, bool hulk)
        {
            var enemy = Obj(hulk ? "Hulk" : "Enemy", area, position, "Enemy");
            var hand = HitBox(Obj("Hand", enemy, new Vector3(0, 0, 0.8f)), 0.4f);
            hand.gameObject.AddComponent<Playerdetection>();
            var animator = enemy.AddComponent<Animator>();
            animator.states.Add(new() { name = "Hit", parameter = "Hit", trigger = true, length = 0.5f });
            animator.states.Add(new() { name = "attack", parameter = "KickPunch", length = 1f, hitBox = hand });
            animator.states.Add(new() { name = "run", parameter = "Run", length = 0.8f });
            enemy.AddComponent<NavMeshAgent>();
            enemy.AddComponent<Rigidbody>();
            enemy.AddComponent<CapsuleCollider>();
            enemy.AddComponent<AudioSource>();
            var ai = enemy.AddComponent<EnemyAI>();
            ai.Health = 3;
            ai.Hulk = hulk;
            ai.HitSound = new AudioClip("EnemyHit");
            if (!hulk) Obj("Hips", enemy).AddComponent<Rigidbody>();
        }

        /// <summary>
        /// Turned 180° about y, so train2 drives the vehicle toward −z, back toward the level
        /// start, at 6 units a second. Its Front trigger at local z 1.5 ends up 1.5 units ahead on
        /// that heading.
        /// </summary>
        static void Vehicle(GameObject area, string name, Vector3 position)
        {
            var vehicle = Obj(name, area, position, "PickUpObject");
            vehicle.layer = 10;
            vehicle.transform.localRotation = Quaternion.Euler(0, 180, 0);
            vehicle.AddComponent<Collider>().radius = 0.9f;
            vehicle.AddComponent<AudioSource>();
            vehicle.AddComponent<train2>().speed = 6;
            vehicle.AddComponent<CarStop>();
            vehicle.AddComponent<CarDestroy>().HitSound = new AudioClip("CarCrash");
            var front = Obj("Front", vehicle, new Vector3(0, 0, 1.5f)).AddComponent<Collider>();
            front.radius = 2;
            front.isTrigger = true;
            front.gameObject.AddComponent<CarPlayerDetection>();
        }

        /// <summary>
        /// The parent is set first, while the new object is still at the origin, and localPosition
        /// is set after it, so positions are relative to the parent. In the reverse order, the
        /// parent setter, which keeps the world position, would undo the placement.
        /// </summary>
        static GameObject Obj(string name, GameObject parent = null, Vector3 position = default, string tag = "Untagged", bool active = true)
        {
            var go = new GameObject(name) { tag = tag, activeSelf = active };
            go.transform.parent = parent?.transform;
            go.transform.localPosition = position;
            return go;
        }

        static void Texts(GameObject parent, params string[] names)
        {
            foreach (var name in names) Obj(name, parent).AddComponent<Text>();
        }

        // A trigger that an attack clip switches on while it plays.
        static Collider HitBox(GameObject go, float radius)
        {
            var box = go.AddComponent<Collider>();
            box.radius = radius;
            box.isTrigger = true;
            // Starts switched off. Animator.Enter switches it on when a state naming it is entered
            // and off when that state is left.
            box.enabled = false;
            return box;
        }

        /// <summary>
        /// Sets each empty Inspector reference of the game's scripts as the scene holds it: to the
        /// object or prefab of the field's name, and each AudioClip to a clip of that name.
        /// </summary>
        static void Wire()
        {
            var named = Engine.Objects.Concat(Engine.Prefabs).ToList();
            // Only public instance fields declared in GameManager's assembly that are still null
            // get filled. Values set above and value-type fields keep what they have.
            foreach (var script in named.SelectMany(o => o.GetComponents<MonoBehaviour>()))
                foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType.Assembly == typeof(GameManager).Assembly && f.GetValue(script) == null))
                {
                    // When several objects share a name, the first one in the list is used.
                    var target = named.FirstOrDefault(o => o.name == field.Name);
                    // A clip is made for every null AudioClip field, whether or not an object of
                    // that name exists.
                    if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip(field.Name));
                    else if (target == null) continue;
                    else if (field.FieldType == typeof(GameObject)) field.SetValue(script, target);
                    else if (typeof(Component).IsAssignableFrom(field.FieldType)) field.SetValue(script, target.GetComponents<Component>().FirstOrDefault(field.FieldType.IsInstanceOfType));
                }
        }
    }
}
