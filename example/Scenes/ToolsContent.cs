// The host's stand-in for the Unity editor's assets, the tools' part: the Things and hand prefabs
// of the mine tools (axe, pick, shovel), the melee weapons (a knife that kicks, a sling), the bow
// and its arrows, the blowgun with its smoke cylinders, the flashlight; the rock and the dirt mound
// (resource points for the pick and the shovel; the tree of WorldContent is the axe's); the tools'
// animator clips with their events; and the plain location's spawns of all of them.
using System.Collections.Generic;
using CustomEngine;
using Database.Locations;
using EffectsEngine;
using Lightning;
using ThingEngine;
using ToolEngine;
using UnityEngine;
using World;
using World.AttackEngine;
using World.Events.Nature;

namespace Example.Scenes
{
    public static class ToolsContent
    {
        public static void Create()
        {
            Assets.NewThing("Clay", 20, true);

            NewMineTool<Axe>("Axe", MineTool.MineType.Axe);
            NewMineTool<Pick>("Pick", MineTool.MineType.Pick);
            NewMineTool<Shovel>("Shovel", MineTool.MineType.Shovel);
            ToolThing("Knife", KickWeapon(), 2f);
            ToolThing("Sling", Sling(), 1f);

            Thing arrow = Assets.NewThing("Arrow", 20, true, Assets.Property<ThingEngine.Bullet>());
            ToolThing("Bow", Bow(arrow, ArrowProjectile(arrow)), 2f);

            Assets.NewThing("Cylinder", 5, false, Assets.Property<Cylinder>(new { smokeSystemPrefab = Smoke() }));
            ToolThing("Blowgun", Blowgun(), 2f);

            Assets.NewThing("Flashlight", 1, false,
                Assets.Property<ThingEngine.Flashlight>(new { flashLightPrefab = FlashlightPrefab() }),
                Assets.Property<TimeDestroyed>(new { deltaTime = 0.5f }));

            ResourcePoint("Rock", Assets.Sprite("rock", 48, 40), MineTool.MineType.Pick, "Stone", 3, 5);
            ResourcePoint("Dirt mound", Assets.Sprite("dirt mound"), MineTool.MineType.Shovel, "Clay", 2, 4);

            LocationData plain = Assets.Locations[WorldContent.PlainLocation];
            SceneKit.Append(plain, "natureObjectsData",
                new { prefabs = new List<GameObject> { Assets.Prefab("Rock") }, spawnChance = 100, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 2, maxAmount = 3 },
                new { prefabs = new List<GameObject> { Assets.Prefab("Dirt mound") }, spawnChance = 100, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 1, maxAmount = 2 });
            foreach (string tool in new[] { "Axe", "Pick", "Shovel", "Knife", "Sling", "Bow", "Blowgun", "Flashlight" })
            {
                SceneKit.Append(plain, "itemsData", new { thing = Assets.Thing(tool), spawnChance = 100, objectType = ItemData.ObjectType.Grounded, minAmount = 1, maxAmount = 1 });
            }
            SceneKit.Append(plain, "itemsData",
                new { thing = arrow, spawnChance = 100, objectType = ItemData.ObjectType.Grounded, minAmount = 1, maxAmount = 2 },
                new { thing = Assets.Thing("Cylinder"), spawnChance = 100, objectType = ItemData.ObjectType.Grounded, minAmount = 1, maxAmount = 1 });
        }

        /// <summary>A tool Thing (wears down: not static) whose prefab appears in the hand.</summary>
        private static Thing ToolThing(string name, GameObject prefab, float onceToolDamage)
        {
            return Assets.NewThing(name, 1, false, Assets.Property<ThingEngine.Tool>(new
            {
                ToolPrefab = prefab,
                destroyToolSound = Assets.Clip(name.ToLowerInvariant() + " breaks"),
                onceToolDamage,
            }));
        }

        /// <summary>
        /// The hand object of a mine tool: its animator's "state" (MineTool.Direction) plays idle
        /// clips, or swings that kick (OnToolKick) twice a second while the tool is used; the tool's
        /// sprite goes to the point it mines.
        /// </summary>
        private static void NewMineTool<T>(string name, MineTool.MineType type) where T : MineTool
        {
            GameObject p = Assets.NewPrefab(name + " in hand");
            GameObject sprite = SceneKit.NewObject(name + " sprite", p.transform);
            SpriteRenderer r = SceneKit.NewRenderer(sprite, Assets.Sprite(name.ToLowerInvariant() + " in hand"), 7);
            Animator animator = p.AddComponent<Animator>();
            animator.AddState("state", (int)ToolEngine.MineTool.Direction.DownIdle, 1f, true);
            animator.AddState("state", (int)ToolEngine.MineTool.Direction.UpInle, 1f, true);
            animator.AddState("state", (int)ToolEngine.MineTool.Direction.DownUsing, 0.5f, true, new AnimationEvent(0.4f, "OnToolKick"));
            animator.AddState("state", (int)ToolEngine.MineTool.Direction.UpUsing, 0.5f, true, new AnimationEvent(0.4f, "OnToolKick"));
            T tool = p.AddComponent<T>();
            SceneKit.Set(tool, "audioSource", SceneKit.NewAudio(p, Assets.Clip(name.ToLowerInvariant() + " hit", 0.3f)));
            SceneKit.Set(tool, "putToolInHand", true);
            SceneKit.Set(tool, "toolTransform", sprite.transform);
            SceneKit.Set(tool, "myanimator", animator);
            SceneKit.Set(tool, "spriteRenderer", r);
            SceneKit.Set(tool, "MineDamage", 25);
            SceneKit.Set(tool, "useDistance", 1.5f);
            SceneKit.Set(tool, "mineType", type);
            ToolThing(name, p, 2f);
        }

        /// <summary>
        /// A knife: its animator's "state" 1 is the looping attack, whose hit window opens and
        /// closes by animation events; what enters the detector in front of the hand then is hit.
        /// </summary>
        private static GameObject KickWeapon()
        {
            GameObject p = Assets.NewPrefab("Knife in hand");
            SpriteRenderer r = SceneKit.NewRenderer(SceneKit.NewObject("Knife sprite", p.transform), Assets.Sprite("knife in hand"), 7);
            GameObject detectorObject = SceneKit.NewObject("Kicking detector", p.transform, 0.4f, 0);
            SceneKit.NewBox(detectorObject, 0.8f, 0.8f, true);
            KickingDetector detector = detectorObject.AddComponent<KickingDetector>();
            Animator animator = p.AddComponent<Animator>();
            animator.AddState("state", 0, 1f, true);
            animator.AddState("state", 1, 0.5f, true,
                new AnimationEvent(0.1f, "OnAnimationAttackRangeStarted"), new AnimationEvent(0.3f, "OnAnimationAttackRangeFinished"));
            StandartAttacker attacker = p.AddComponent<StandartAttacker>();
            attacker.PhysicsDamage = 15f;
            SimpleKickWeapon weapon = p.AddComponent<SimpleKickWeapon>();
            SceneKit.Set(weapon, "audioSource", SceneKit.NewAudio(p, Assets.Clip("knife hit", 0.3f)));
            SceneKit.Set(weapon, "putToolInHand", true);
            SceneKit.Set(weapon, "weaponRenderer", r);
            SceneKit.Set(weapon, "kickingDetector", detector);
            SceneKit.Set(weapon, "attacker", attacker);
            SceneKit.Set(weapon, "weaponAnimator", animator);
            return p;
        }

        /// <summary>A sling: it spins about the hand while used; its stone hits what it sweeps over.</summary>
        private static GameObject Sling()
        {
            GameObject p = Assets.NewPrefab("Sling in hand");
            SceneKit.NewRenderer(p, Assets.Sprite("sling in hand"), 7);
            SceneKit.NewCircle(p, 0.2f, true).offset = new Vector2(0.6f, 0);
            Sline sling = p.AddComponent<Sline>();
            SceneKit.Set(sling, "audioSource", SceneKit.NewAudio(p, Assets.Clip("sling hit", 0.3f)));
            SceneKit.Set(sling, "putToolInHand", true);
            SceneKit.Set(sling, "Damage", 8);
            SceneKit.Set(sling, "RotationSpeed", 720f);
            return p;
        }

        /// <summary>
        /// A bow that follows the cursor (its sprite is drawn at 45 degrees, so the arrow leaves at
        /// the bow's angle plus 45, towards the cursor); "state" 1 is the draw.
        /// </summary>
        private static GameObject Bow(Thing arrow, GameObject arrowProjectile)
        {
            GameObject p = Assets.NewPrefab("Bow in hand");
            SceneKit.NewRenderer(p, Assets.Sprite("bow in hand"), 7);
            Animator animator = p.AddComponent<Animator>();
            animator.AddState("state", 0, 1f, true);
            animator.AddState("state", 1, 1f, false);
            CursorFollower follower = p.AddComponent<CursorFollower>();
            SceneKit.Set(follower, "followerTransform", p.transform);
            SceneKit.Set(follower, "deltaAngleOffset", 135f);
            ShootingWeaponData data = p.AddComponent<ShootingWeaponData>();
            SceneKit.SetList(data, "bulletsData", new { bulletThing = arrow, bulletPrefab = arrowProjectile });
            ToolEngine.Bow bow = p.AddComponent<ToolEngine.Bow>();
            SceneKit.Set(bow, "audioSource", SceneKit.NewAudio(p));
            SceneKit.Set(bow, "putToolInHand", true);
            SceneKit.Set(bow, "targetingTime", 1f);
            SceneKit.Set(bow, "bowTransform", p.transform);
            SceneKit.Set(bow, "bowAnimator", animator);
            SceneKit.Set(bow, "arrowAddingRotation", 45f);
            SceneKit.Set(bow, "shootingData", data);
            SceneKit.Set(bow, "targetingSound", Assets.Clip("bow draw", 1f));
            SceneKit.Set(bow, "shootingSound", Assets.Clip("bow shot", 0.3f));
            return p;
        }

        /// <summary>A flying arrow: 10 units at full charge; lies where it stops and can be picked up.</summary>
        private static GameObject ArrowProjectile(Thing arrow)
        {
            GameObject p = Assets.NewPrefab("Arrow projectile");
            SceneKit.NewRenderer(p, Assets.Sprite("arrow flying"), 6);
            Rigidbody2D body = p.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            SceneKit.NewCircle(p, 0.15f, true);
            StandartAttacker attacker = p.AddComponent<StandartAttacker>();
            attacker.PhysicsDamage = 20f;
            ToolEngine.Bullet bullet = p.AddComponent<ToolEngine.Bullet>();
            SceneKit.Set(bullet, "bulletTransform", p.transform);
            SceneKit.Set(bullet, "bulletRigidbody", body);
            SceneKit.Set(bullet, "speed", 12f);
            SceneKit.Set(bullet, "maxFlyDistance", 10f);
            SceneKit.Set(bullet, "attacker", attacker);
            SceneKit.Set(bullet, "canBeCollectedAfterShooting", true);
            SceneKit.Set(bullet, "thingBullet", arrow);
            return p;
        }

        /// <summary>A blowgun that blows its cylinder's smoke to the right of the hand.</summary>
        private static GameObject Blowgun()
        {
            GameObject p = Assets.NewPrefab("Blowgun in hand");
            SceneKit.NewRenderer(p, Assets.Sprite("blowgun in hand"), 7);
            GameObject point = SceneKit.NewObject("Blowing point", p.transform, 0.5f, 0);
            // the smoke goes out along the emitter's left: turned round, to the right
            point.transform.localRotation = Quaternion.Euler(0, 0, 180f);
            ToolEngine.Blowgun blowgun = p.AddComponent<ToolEngine.Blowgun>();
            SceneKit.Set(blowgun, "audioSource", SceneKit.NewAudio(p, Assets.Clip("blowing", 1f), true));
            SceneKit.Set(blowgun, "putToolInHand", true);
            SceneKit.Set(blowgun, "timePerCylinderUsage", 0.1f);
            SceneKit.Set(blowgun, "timePerBlowgunUsage", 1f);
            SceneKit.Set(blowgun, "blowingPoint", point.transform);
            SceneKit.Set(blowgun, "cockAudioSource", SceneKit.NewAudio("Cock", p.transform, Assets.Clip("blowgun cock", 0.2f)));
            return p;
        }

        /// <summary>The smoke of a cylinder: a particle system of smoke puffs that poison what they touch.</summary>
        private static GameObject Smoke()
        {
            GameObject puff = Assets.NewPrefab("Smoke puff");
            puff.layer = Layers.IgnoreRaycast;
            SceneKit.NewRenderer(puff, Assets.Sprite("smoke"), 8);
            SceneKit.NewCircle(puff, 0.2f, true);
            puff.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Particle particle = puff.AddComponent<Particle>();
            SceneKit.Set(particle, "speed", 2f);
            SceneKit.Set(particle, "lifeTime", 1f);
            // poisoning only: AcidParticle names no attacker
            PoisoningAttacker attacker = puff.AddComponent<PoisoningAttacker>();
            Assets.SetFields(attacker, new
            {
                usePhysicsDamage = false, effectPattern = Assets.Effect<PoisoningEffect>("Poisoning"),
                damageValuePerStep = 0.5f, stepsCount = 3, deltaTime = 1f,
            });
            AcidParticle acid = puff.AddComponent<AcidParticle>();
            SceneKit.Set(acid, "particle", particle);
            SceneKit.Set(acid, "attacker", attacker);

            GameObject p = Assets.NewPrefab("Smoke");
            CustomParticleSystem system = p.AddComponent<CustomParticleSystem>();
            SceneKit.Set(system, "particlePrefab", puff);
            SceneKit.Set(system, "emissionInterval", 0.1f);
            SceneKit.Set(system, "spreadAngle", 15f);
            return p;
        }

        /// <summary>The flashlight in the left hand: a light of its own (not dimmed by the sun).</summary>
        private static GameObject FlashlightPrefab()
        {
            GameObject p = Assets.NewPrefab("Flashlight in hand");
            SceneKit.NewRenderer(p, Assets.Sprite("flashlight in hand"), 7);
            Light light = p.AddComponent<Light>();
            LightSourceHandler handler = p.AddComponent<LightSourceHandler>();
            SceneKit.Set(handler, "source", light);
            SceneKit.Set(handler, "intensity", 1f);
            SceneKit.Set(handler, "dependOnSun", false);
            Gadgets.Flashlight flashlight = p.AddComponent<Gadgets.Flashlight>();
            SceneKit.Set(flashlight, "mytransform", p.transform);
            SceneKit.Set(flashlight, "flashlightLight", handler);
            SceneKit.Set(flashlight, "audioSource", SceneKit.NewAudio(p));
            SceneKit.Set(flashlight, "switchedOnSound", Assets.Clip("flashlight on", 0.2f));
            SceneKit.Set(flashlight, "switchedOffSound", Assets.Clip("flashlight off", 0.2f));
            SceneKit.Set(flashlight, "destroySound", Assets.Clip("flashlight gone", 0.5f));
            return p;
        }

        /// <summary>A resource point of a mine type that fades and drops its resource when mined out.</summary>
        private static void ResourcePoint(string name, Sprite sprite, MineTool.MineType type, string resource, int min, int max)
        {
            GameObject p = Assets.NewWorldPrefab(name);
            SpriteRenderer r = SceneKit.NewRenderer(p, sprite, 2);
            SceneKit.NewBox(p, 0.8f, 0.6f);
            AudioSource fall = SceneKit.NewAudio(p, Assets.Clip(name.ToLowerInvariant() + " breaks", 1f));
            ResourcePoint point = p.AddComponent<ResourcePoint>();
            SceneKit.Set(point, "worldItem", Assets.Prefab("WorldItem"));
            SceneKit.Set(point, "destroyingSound", fall);
            SceneKit.Set(point, "renderers", new[] { r });
            SceneKit.Set(point, "DestroyingTime", 1f);
            SceneKit.Set(point, "mineType", type);
            SceneKit.Set(point, "strength", 100f);
            SceneKit.SetList(point, "resources", new { thing = Assets.Thing(resource), MinAmount = min, MaxAmount = max });
            SceneKit.Set(p.AddComponent<EarthquakeTarget>(), "procentOfEarthquakeDamage", 0.5f);
        }
    }
}
