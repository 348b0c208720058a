// The host's stand-in for the Unity editor's assets: the mobs. One saveable world prefab per mob
// class with its states, movers, detectors, attackers and animator clips (with the animation events
// that make the hits), the acid spit and the plant's spike, the bird, the fly and the eggs cluster,
// the mobs' loot, and their MobData in the plain location.
using CustomEngine;
using Database.Locations;
using EffectsEngine;
using SaveLoadEngine;
using ThingEngine;
using UnityEngine;
using VitalStatsEngine;
using World;
using World.AttackEngine;
using World.DamageEngine;
using World.Mobs;
using World.Mobs.DetectionEngine;
using World.Mobs.MovingEngine;
using World.Mobs.States;

namespace Example.Scenes
{
    /// <summary>
    /// Creates the mob assets in code and registers them for spawning in the plain location. Create
    /// first makes the loot things, then the attack prefabs that later mobs look up by name, then
    /// each mob prefab, and last appends one spawn entry per mob to the location's mobsData. Each
    /// mob is built in the same order: NewBody makes the shared root components, then movers,
    /// attackers, states and detectors are added to that same root. Animator entries are keyed by
    /// the integer values given to those states. Base and SetFields then hand all the parts to the
    /// mob component.
    /// </summary>
    public static class MobsContent
    {
        public static void Create()
        {
            // The loot things are made first so the NewDeath calls below can find "Raw meat" and
            // "Snake skin" through Assets.Thing.
            Assets.NewThing("Raw meat", 10, true, Assets.Property<Food>(new { hungaryvalue = 10 }));
            Assets.NewThing("Snake skin", 10, true);

            // The two attack prefabs must exist before the mobs, because CreateWorm reads "Acid
            // spit" and CreatePlantShooter reads "Plant spike" with Assets.Prefab.
            CreateAcidSpit();
            CreateSpike();
            CreateSimpleWalkingMob();
            CreateSnake();
            CreateWorm();
            CreateMutabat();
            CreateRakeCyclope();
            CreatePlantPredator();
            CreatePlantShooter();
            CreateBird();
            // CreateFly runs before CreateEggsCluster, which sets its Fly field from
            // Assets.Prefab("Fly").
            CreateFly();
            CreateEggsCluster();

            // start amounts are small; the spawner puts them outside the player's dead zone
            LocationData plain = Assets.Locations[WorldContent.PlainLocation];
            // Arguments are start amount, max amount, spawn time and day part. Fly starts with 2
            // and caps at 3; every other mob starts with 1.
            AddMob(plain, "SimpleWalkingMob", 1, 2, 60, MobData.SpawnDayPart.DayAndNight);
            AddMob(plain, "Snake", 1, 2, 90, MobData.SpawnDayPart.DayAndNight);
            AddMob(plain, "Worm", 1, 1, 120, MobData.SpawnDayPart.DayAndNight);
            AddMob(plain, "Mutabat", 1, 2, 120, MobData.SpawnDayPart.DayAndNight);
            // RakeCyclope spawns only at Night and Bird only by Day; all the others use
            // DayAndNight.
            AddMob(plain, "RakeCyclope", 1, 1, 60, MobData.SpawnDayPart.Night);
            AddMob(plain, "PlantPredator", 1, 1, 300, MobData.SpawnDayPart.DayAndNight);
            AddMob(plain, "PlantShooter", 1, 1, 300, MobData.SpawnDayPart.DayAndNight);
            AddMob(plain, "Bird", 1, 1, 120, MobData.SpawnDayPart.Day);
            AddMob(plain, "Fly", 2, 3, 120, MobData.SpawnDayPart.DayAndNight);
            AddMob(plain, "EggsCluster", 1, 1, 600, MobData.SpawnDayPart.DayAndNight);
        }

        /// <summary>
        /// The shorthand members maxAmount, startAmount, spawnTime and dayPart take their names
        /// from the parameters, so renaming a parameter also renames the member it fills.
        /// </summary>
        private static void AddMob(LocationData location, string prefab, int startAmount, int maxAmount, int spawnTime, MobData.SpawnDayPart dayPart)
        {
            // The SaveableEntity is read from the prefab itself. mobType is Grounded for every
            // entry, including Mutabat, which carries a Flyable.
            GameObject p = Assets.Prefab(prefab);
            SceneKit.Append(location, "mobsData", new
            {
                prefab = p,
                saveableMobEntity = p.GetComponent<SaveableEntity>(),
                mobType = MobData.MobType.Grounded,
                maxAmount,
                startAmount,
                spawnTime,
                dayPart,
            });
        }

        // ------------------------------------------------------------ the mobs

        /// <summary>Walks about, chases what it sees and bites it (Chase.OnAttack).</summary>
        private static void CreateSimpleWalkingMob()
        {
            // The health given here becomes both defaultHealth and maxHealth in NewBody.
            Body b = NewBody("SimpleWalkingMob", 30);
            SimpleWalkingMob mob = b.Root.AddComponent<SimpleWalkingMob>();
            // One DirectMoving at speed 2.5 is shared by Walk and Chase, so walking and chasing
            // move at the same speed.
            DirectMoving moving = Direct(b, 2.5f);
            // Set hands back the component it was given, so the attacker is added and configured
            // in one expression.
            StandartAttacker attacker = SceneKit.Set(b.Root.AddComponent<StandartAttacker>(), "standartDamage", 6f);
            // Walk uses animator value 0 for idle and 1 for walking, with walkZoneRange 4 and
            // makeStops on.
            Walk walk = NewWalk(b, mob, moving, 0, 1, 4f, true);
            // Chase reuses value 1 for running and uses 2 for attacking; minChaseDistance is 0.9
            // and attackDistance is 1.2.
            Chase chase = NewChase(b, mob, moving, attacker, 1, 2, 0.9f, 1.2f);
            Damaged damaged = State<Damaged>(b, mob, new { damagedStateValue = 3 });
            // Death plays value 4 and drops 1 to 2 Raw meat with dropChance 100.
            Death death = NewDeath(b, mob, 4, new { thing = Assets.Thing("Raw meat"), dropChance = 100, minAmount = 1, maxAmount = 2 });
            EnemyDetector detector = Detector(b, mob, "Enemy detector", 4f);

            // There is one entry per state value used above: 0 idle, 1 walk and run, 2 attack, 3
            // damaged, 4 death. Only the death entry passes false.
            b.Animator.AddState("state", 0, 1f, true);
            b.Animator.AddState("state", 1, 0.6f, true);
            // The hit comes from the "OnAttack" event at 0.4 of the attack entry, not from the
            // state itself.
            b.Animator.AddState("state", 2, 0.8f, true, new AnimationEvent(0.4f, "OnAttack"));
            b.Animator.AddState("state", 3, 0.5f, true);
            b.Animator.AddState("state", 4, 1f, false);

            // Walk is the default state.
            Base(mob, b, "Mutant dog", walk);
            // The member names follow this class's own fields (myrenderer, walkState); other mobs
            // use other names, such as mobRenderer on Snake.
            Assets.SetFields(mob, new
            {
                myrenderer = b.Renderer, moving, enemyDetector = detector, damageApplySystem = b.Damage,
                walkState = walk, chaseState = chase, damagedState = damaged, deathState = death,
            });
        }

        /// <summary>Looks for a hiding place, bites with poison, flees chemical damage.</summary>
        private static void CreateSnake()
        {
            Body b = NewBody("Snake", 25);
            Snake mob = b.Root.AddComponent<Snake>();
            DirectMoving moving = Direct(b, 2f);
            // A 4-damage hit with usePhysicsDamage set, plus a Poisoning effect of 1 per step over
            // 5 steps spaced 2 apart, which adds 5 poison in all.
            PoisoningAttacker attacker = b.Root.AddComponent<PoisoningAttacker>();
            Assets.SetFields(attacker, new
            {
                standartDamage = 4f, usePhysicsDamage = true, effectPattern = Assets.Effect<PoisoningEffect>("Poisoning"),
                damageValuePerStep = 1f, stepsCount = 5, deltaTime = 2f,
            });
            // Idle uses value 0 and GoToPoint uses 1; GoToPoint is the default state, so a new
            // snake starts out moving.
            Idle idle = State<Idle>(b, mob, new { idleStateValue = 0 });
            GoToPoint go = State<GoToPoint>(b, mob, new { moving, moveStateValue = 1 });
            // Chase runs with 1 and attacks with 2; it stops closing in at 0.8 and attacks within
            // 1.1.
            Chase chase = NewChase(b, mob, moving, attacker, 1, 2, 0.8f, 1.1f);
            // Snake has no Damaged state, so the animator below has no entry for value 3.
            Death death = NewDeath(b, mob, 4, new { thing = Assets.Thing("Snake skin"), dropChance = 100, minAmount = 1, maxAmount = 1 });
            EnemyDetector detector = Detector(b, mob, "Enemy detector", 4f);
            // The flipper watches the same DirectMoving the states use.
            MobFlipper flipper = Flipper(b, moving);

            // A 5-radius trigger circle with an ObjectDetector, given to Snake as objectDetector;
            // the tall grass below is the object that carries a HidingPlace.
            GameObject places = SceneKit.NewObject("Hiding place detector", b.Root.transform);
            places.layer = Layers.IgnoreRaycast;
            SceneKit.NewCircle(places, 5f, true);
            ObjectDetector objectDetector = places.AddComponent<ObjectDetector>();

            b.Animator.AddState("state", 0, 1f, true);
            b.Animator.AddState("state", 1, 0.6f, true);
            b.Animator.AddState("state", 2, 0.7f, true, new AnimationEvent(0.35f, "OnAttack"));
            // Value 4 (death) follows value 2 directly.
            b.Animator.AddState("state", 4, 1f, false);

            Base(mob, b, "Snake", go);
            Assets.SetFields(mob, new
            {
                mobRenderer = b.Renderer, flipper, damageApplySystem = b.Damage, idle, moving = go, chase, death,
                enemyDetector = detector, objectDetector, enemyVisibilityDistance = 7f,
            });

            // tall grass: where snakes hide
            GameObject grass = Assets.NewWorldPrefab("Tall grass");
            // The grass is a trigger box on Ignore Raycast with a HidingPlace whose
            // objectTransform is its own transform.
            grass.layer = Layers.IgnoreRaycast;
            SceneKit.NewRenderer(grass, Assets.Sprite("tall grass"), 1);
            SceneKit.NewBox(grass, 1f, 1f, true);
            HidingPlace place = grass.AddComponent<HidingPlace>();
            SceneKit.Set(place, "objectTransform", grass.transform);
            // There is a single hiding point at zero offset from the grass itself.
            SceneKit.Set(place, "localHidingPlaces", new[] { Vector2.zero });
            // The grass goes into the plain's natureObjectsData, not mobsData, with spawnChance
            // 100 and 2 to 3 placed.
            SceneKit.Append(Assets.Locations[WorldContent.PlainLocation], "natureObjectsData",
                new { prefabs = new System.Collections.Generic.List<GameObject> { grass }, spawnChance = 100, objectType = NatureObjectData.ObjectType.Grounded, minAmount = 2, maxAmount = 3 });
        }

        /// <summary>Burrows to its prey, surfaces, spits acid (WormAttack, SelectAttack) or bites when the acid runs out.</summary>
        private static void CreateWorm()
        {
            Body b = NewBody("Worm", 40);
            Worm mob = b.Root.AddComponent<Worm>();
            DirectMoving moving = Direct(b, 2f);
            // Walk uses 0 for idle and 1 for walking, roaming within 5.
            Walk walk = NewWalk(b, mob, moving, 0, 1, 5f, true);
            // The chasing GoToPoint shares value 1 and the same DirectMoving with Walk.
            GoToPoint chasing = State<GoToPoint>(b, mob, new { moving, moveStateValue = 1 });
            // These two Idle states only carry values 5 and 6; the mob receives them as escapedOut
            // and hiding.
            Idle escapedOut = State<Idle>(b, mob, new { idleStateValue = 5 });
            Idle hiding = State<Idle>(b, mob, new { idleStateValue = 6 });

            // The spit points sit 0.7 to either side and 0.1 up. The right one is turned 180
            // degrees about z, so it faces the opposite way from the left one.
            Transform left = SceneKit.NewObject("Left blowing point", b.Root.transform, -0.7f, 0.1f).transform;
            Transform right = SceneKit.NewObject("Right blowing point", b.Root.transform, 0.7f, 0.1f).transform;
            right.localRotation = Quaternion.Euler(0, 0, 180f);
            // BlowingAttack at value 2 emits the "Acid spit" prefab from those points within 4
            // units, turning it toward the target.
            BlowingAttack acid = State<BlowingAttack>(b, mob, new
            {
                attackDistance = 4f, customBlowing = Assets.Prefab("Acid spit"), leftBlowingPoint = left, rightBlowingPoint = right,
                attackStateValue = 2, blowingSound = Assets.Clip("worm spits", 0.5f), rotateBlowingTowardsTarget = true,
            });
            // A separate 6-damage bite, used by a StaticAttack at value 4 with reach 1.2.
            StandartAttacker bite = SceneKit.Set(b.Root.AddComponent<StandartAttacker>(), "standartDamage", 6f);
            StaticAttack mouth = State<StaticAttack>(b, mob, new { attackStateValue = 4, attackDistance = 1.2f, attacker = bite, attackSound = Assets.Clip("worm bites", 0.3f) });
            Damaged damaged = State<Damaged>(b, mob, new { damagedStateValue = 3 });
            Death death = NewDeath(b, mob, 7, new { thing = Assets.Thing("Raw meat"), dropChance = 100, minAmount = 1, maxAmount = 3 });
            EnemyDetector detector = Detector(b, mob, "Enemy detector", 6f);

            b.Animator.AddState("state", 0, 1f, true);
            b.Animator.AddState("state", 1, 0.6f, true);
            // The acid entry fires WormAttack at 0.3, StopAttack at 0.8 and SelectAttack at 0.95.
            // The bite entry 4 below has WormAttack and SelectAttack but no StopAttack.
            b.Animator.AddState("state", 2, 1f, true, new AnimationEvent(0.3f, "WormAttack"), new AnimationEvent(0.8f, "StopAttack"), new AnimationEvent(0.95f, "SelectAttack"));
            b.Animator.AddState("state", 3, 0.5f, true);
            b.Animator.AddState("state", 4, 0.8f, true, new AnimationEvent(0.4f, "WormAttack"), new AnimationEvent(0.75f, "SelectAttack"));
            // Entries 5 and 6 belong to the escapedOut and hiding Idles, and 7 belongs to death;
            // all three pass false.
            b.Animator.AddState("state", 5, 0.16f, false);
            b.Animator.AddState("state", 6, 1.2f, false);
            b.Animator.AddState("state", 7, 1f, false);

            Base(mob, b, "Acid worm", walk);
            Assets.SetFields(mob, new
            {
                walk, chasing, escapedOut, hiding, acidAttack = acid, mouthAttack = mouth, damaged, death,
                wormRenderer = b.Renderer, moving, enemyDetector = detector, wormCollider = b.Collider,
                escapingSound = Assets.Clip("worm surfaces", 0.5f),
            });
        }

        /// <summary>Sleeps on the ground by day, flies and hunts at night (Mutabat.BatAttack).</summary>
        private static void CreateMutabat()
        {
            Body b = NewBody("Mutabat", 20);
            Mutabat mob = b.Root.AddComponent<Mutabat>();
            // Flyable is given the root transform and a RigidObject on the same root.
            RigidObject rigid = b.Root.AddComponent<RigidObject>();
            Flyable flyable = b.Root.AddComponent<Flyable>();
            SceneKit.Set(flyable, "objectTransform", b.Root.transform);
            SceneKit.Set(flyable, "rigidObject", rigid);
            // Speed 5, step length 2 and reaching error 0.3; Curve also sets the Qubic curve type.
            CurveMoving moving = Curve(b, 5f, 2f, 0.3f);
            StandartAttacker attacker = SceneKit.Set(b.Root.AddComponent<StandartAttacker>(), "standartDamage", 5f);
            // Sleeping is the default state, so a new bat starts asleep at value 0.
            Idle sleeping = State<Idle>(b, mob, new { idleStateValue = 0 });
            // Both the idle and walk values are 1 and makeStops is off, so this Walk only plays
            // the flight entry; its range is 10.
            Walk walking = NewWalk(b, mob, moving, 1, 1, 10f, false);
            GoToPoint flying = State<GoToPoint>(b, mob, new { moving, moveStateValue = 1 });
            // Bites for 5 within 2 units at value 2.
            StaticAttack attack = State<StaticAttack>(b, mob, new { attackStateValue = 2, attackDistance = 2f, attacker, attackSound = Assets.Clip("bat bites", 0.3f) });
            Damaged damaged = State<Damaged>(b, mob, new { damagedStateValue = 3 });
            // Drops one Raw meat at dropChance 50.
            Death death = NewDeath(b, mob, 4, new { thing = Assets.Thing("Raw meat"), dropChance = 50, minAmount = 1, maxAmount = 1 });
            EnemyDetector detector = Detector(b, mob, "Enemy detector", 6f);
            MobFlipper flipper = Flipper(b, moving);

            // The sleep entry is 2 long and the flight entry is 0.4; the hit is the "BatAttack"
            // event at 0.3 of entry 2.
            b.Animator.AddState("state", 0, 2f, true);
            b.Animator.AddState("state", 1, 0.4f, true);
            b.Animator.AddState("state", 2, 0.6f, true, new AnimationEvent(0.3f, "BatAttack"));
            b.Animator.AddState("state", 3, 0.5f, true);
            b.Animator.AddState("state", 4, 1f, false);

            Base(mob, b, "Mutabat", sleeping);
            Assets.SetFields(mob, new
            {
                flyable, moving, enemyDetector = detector, mobRenderer = b.Renderer, damageApplySystem = b.Damage, flipper,
                flyingHeight = 3f, sleeping, walking, flying, attack, damaged, death,
                damagedAfterSleepingSound = Assets.Clip("bat screams", 1f),
            });
        }

        /// <summary>Comes at night, hunts, and leaves the location by day.</summary>
        private static void CreateRakeCyclope()
        {
            // Health 80 is the highest of the mobs here.
            Body b = NewBody("RakeCyclope", 80);
            RakeCyclope mob = b.Root.AddComponent<RakeCyclope>();
            DirectMoving moving = Direct(b, 3f);
            // 12 damage, with Chase below attacking within 1.5.
            StandartAttacker attacker = SceneKit.Set(b.Root.AddComponent<StandartAttacker>(), "standartDamage", 12f);
            Walk walk = NewWalk(b, mob, moving, 0, 1, 8f, true);
            GoToPoint move = State<GoToPoint>(b, mob, new { moving, moveStateValue = 1 });
            Chase chase = NewChase(b, mob, moving, attacker, 1, 2, 1f, 1.5f);
            Damaged damaged = State<Damaged>(b, mob, new { damagedStateValue = 3 });
            // Reuses the move value 1 and idle value 0; escapeDistance is 6 and
            // minDistanceToThreat is 2.
            EscapeThreat escape = State<EscapeThreat>(b, mob, new { moving, moveAnimState = 1, idleAnimState = 0, escapeDistance = 6f, minDistanceToThreat = 2f });
            Death death = NewDeath(b, mob, 4, new { thing = Assets.Thing("Raw meat"), dropChance = 100, minAmount = 2, maxAmount = 3 });
            EnemyDetector detector = Detector(b, mob, "Enemy detector", 7f);

            // mutabats see it as their friend
            GameObject detection = SceneKit.NewObject("Detection", b.Root.transform);
            // A 0.6 trigger circle on the DetectableEnemy layer whose DetectableEnemy points at
            // the root.
            detection.layer = Layers.DetectableEnemy;
            SceneKit.NewCircle(detection, 0.6f, true);
            SceneKit.Set(detection.AddComponent<DetectableEnemy>(), "mytransform", b.Root.transform);

            b.Animator.AddState("state", 0, 1f, true);
            b.Animator.AddState("state", 1, 0.6f, true);
            // The hit is the "OnAttack" event at 0.5 of a 1-long attack entry.
            b.Animator.AddState("state", 2, 1f, true, new AnimationEvent(0.5f, "OnAttack"));
            b.Animator.AddState("state", 3, 0.5f, true);
            b.Animator.AddState("state", 4, 1.5f, false);

            Base(mob, b, "Rake cyclope", walk);
            Assets.SetFields(mob, new
            {
                walk, move, chase, damaged, escapeThreat = escape, death, applySystem = b.Damage, detector, moving,
                worldSizeData = Assets.WorldSize, rakeSoundsSource = SceneKit.NewAudio("Rake sounds", b.Root.transform),
                searchSound = Assets.Clip("rake searches", 2f), roarSound = Assets.Clip("rake roars", 2f), damagedSound = Assets.Clip("rake hurts", 1f),
            });
        }

        /// <summary>Stands still, gets ready when something comes near, bites in reach (PlantAttack).</summary>
        private static void CreatePlantPredator()
        {
            // There is no mover: the plant only switches between Idle, prepared Idle, attack and
            // death.
            Body b = NewBody("PlantPredator", 40);
            PlantPredator mob = b.Root.AddComponent<PlantPredator>();
            StandartAttacker attacker = SceneKit.Set(b.Root.AddComponent<StandartAttacker>(), "standartDamage", 7f);
            Idle idle = State<Idle>(b, mob, new { idleStateValue = 0 });
            Idle prepared = State<Idle>(b, mob, new { idleStateValue = 1 });
            // Bites for 7 within 1.6 at value 2.
            StaticAttack attack = State<StaticAttack>(b, mob, new { attackStateValue = 2, attackDistance = 1.6f, attacker, attackSound = Assets.Clip("plant bites", 0.3f) });
            // Death uses value 3, the last animator entry; it drops 1 to 2 Stick at dropChance 50.
            Death death = NewDeath(b, mob, 3, new { thing = Assets.Thing("Stick"), dropChance = 50, minAmount = 1, maxAmount = 2 });
            // Two trigger circles: 4 to notice and 1.3 for the attack detector.
            EnemyDetector near = Detector(b, mob, "Enemy detector", 4f);
            EnemyDetector reach = Detector(b, mob, "Attack detector", 1.3f);

            b.Animator.AddState("state", 0, 1f, true);
            b.Animator.AddState("state", 1, 1f, true);
            // The bite is the "PlantAttack" event halfway through entry 2.
            b.Animator.AddState("state", 2, 1f, true, new AnimationEvent(0.5f, "PlantAttack"));
            b.Animator.AddState("state", 3, 1f, false);

            Base(mob, b, "Predator plant", idle);
            Assets.SetFields(mob, new { enemyDetector = near, attackableEnemyDetector = reach, idleState = idle, preparedState = prepared, attackState = attack, deathState = death });
        }

        /// <summary>Stands still and shoots spikes at what comes in range (PlantAttack).</summary>
        private static void CreatePlantShooter()
        {
            Body b = NewBody("PlantShooter", 30);
            PlantShooter mob = b.Root.AddComponent<PlantShooter>();
            // The shooting point sits 0.6 above the root.
            Transform point = SceneKit.NewObject("Shooting point", b.Root.transform, 0, 0.6f).transform;
            ShootingAttacker attacker = b.Root.AddComponent<ShootingAttacker>();
            SceneKit.Set(attacker, "shootingPoint", point);
            SceneKit.Set(attacker, "bullet", Assets.Prefab("Plant spike"));
            Idle idle = State<Idle>(b, mob, new { idleStateValue = 0 });
            Idle prepared = State<Idle>(b, mob, new { idleStateValue = 1 });
            // ShootingAttack holds the prepared value 1 and attack value 2; its range of 6 equals
            // the attack detector's radius.
            ShootingAttack attack = State<ShootingAttack>(b, mob, new { idleStateValue = 1, attackStateValue = 2, attackDistance = 6f, attacker, attackSound = Assets.Clip("plant shoots", 0.3f) });
            Death death = NewDeath(b, mob, 3, new { thing = Assets.Thing("Stick"), dropChance = 50, minAmount = 1, maxAmount = 2 });
            EnemyDetector near = Detector(b, mob, "Enemy detector", 8f);
            EnemyDetector reach = Detector(b, mob, "Attack detector", 6f);
            // Flipper gets null for moving because the plant has no mover.
            MobFlipper flipper = Flipper(b, null);

            b.Animator.AddState("state", 0, 1f, true);
            b.Animator.AddState("state", 1, 1f, true);
            // The shot is the "PlantAttack" event at 0.6 of a 1.5-long entry.
            b.Animator.AddState("state", 2, 1.5f, true, new AnimationEvent(0.6f, "PlantAttack"));
            b.Animator.AddState("state", 3, 1f, false);

            Base(mob, b, "Shooter plant", idle);
            Assets.SetFields(mob, new { enemyDetector = near, attackableEnemyDetector = reach, flipper, idleState = idle, preparedState = prepared, attackState = attack, deathState = death });
        }

        // ------------------------------------------------------------ attacks' prefabs

        /// <summary>The worm's acid spit: a particle system whose particles poison what they touch.</summary>
        private static void CreateAcidSpit()
        {
            // The particle is made first because the spit prefab below references it.
            GameObject particle = Assets.NewPrefab("Acid particle");
            particle.layer = Layers.IgnoreRaycast;
            SceneKit.NewRenderer(particle, Assets.Sprite("acid drop", 8, 8), 4);
            // A 0.15 trigger circle with a kinematic Rigidbody2D.
            SceneKit.NewCircle(particle, 0.15f, true);
            particle.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Particle p = particle.AddComponent<Particle>();
            // At speed 5 for a lifetime of 0.8, a particle covers 5 × 0.8 = 4 units, the worm's
            // attackDistance.
            SceneKit.Set(p, "speed", 5f);
            SceneKit.Set(p, "lifeTime", 0.8f);
            PoisoningAttacker attacker = particle.AddComponent<PoisoningAttacker>();
            // Each particle poisons for 0.5 per step over 3 steps, 1.5 in all, spaced 1 apart.
            Assets.SetFields(attacker, new
            {
                // AcidParticle names no attacker: the acid only poisons
                standartDamage = 1f, usePhysicsDamage = false, effectPattern = Assets.Effect<PoisoningEffect>("Poisoning"),
                damageValuePerStep = 0.5f, stepsCount = 3, deltaTime = 1f,
            });
            // AcidParticle is linked to both the Particle and the PoisoningAttacker on the same
            // object.
            AcidParticle acid = particle.AddComponent<AcidParticle>();
            SceneKit.Set(acid, "particle", p);
            SceneKit.Set(acid, "attacker", attacker);

            GameObject spit = Assets.NewPrefab("Acid spit");
            // Emits the particle prefab every 0.1 with a spread of 10.
            CustomParticleSystem system = spit.AddComponent<CustomParticleSystem>();
            SceneKit.Set(system, "particlePrefab", particle);
            SceneKit.Set(system, "emissionInterval", 0.1f);
            SceneKit.Set(system, "spreadAngle", 10f);
        }

        /// <summary>The shooter plant's spike (a ToolEngine.Bullet); it crumbles after a while.</summary>
        private static void CreateSpike()
        {
            GameObject spike = Assets.NewPrefab("Plant spike");
            spike.layer = Layers.IgnoreRaycast;
            SceneKit.NewRenderer(spike, Assets.Sprite("plant spike", 8, 16), 4);
            // A 0.2 × 0.4 trigger box with a kinematic body.
            SceneKit.NewBox(spike, 0.2f, 0.4f, true);
            Rigidbody2D body = spike.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            // Each spike hits for 5.
            StandartAttacker attacker = SceneKit.Set(spike.AddComponent<StandartAttacker>(), "standartDamage", 5f);
            ToolEngine.Bullet bullet = spike.AddComponent<ToolEngine.Bullet>();
            // At speed 8 with maxFlyDistance 8, a spike reaches its limit after 1 second, well
            // before the 3-second AutoSelfEliminator.
            Assets.SetFields(bullet, new { bulletTransform = spike.transform, bulletRigidbody = body, speed = 8f, maxFlyDistance = 8f, attacker });
            SceneKit.Set(spike.AddComponent<AutoSelfEliminator>(), "Elimination_Time", 3f);
        }

        // ------------------------------------------------------------ beside the mobs

        /// <summary>Sits and cries (Bird.PlayCrySound); the player or a mob coming near startles it into flight.</summary>
        private static void CreateBird()
        {
            GameObject p = Assets.NewWorldPrefab("Bird");
            p.layer = Layers.IgnoreRaycast;
            SpriteRenderer r = SceneKit.NewRenderer(p, Assets.Sprite("bird"), 0);
            // A 2.5-radius trigger circle with a kinematic body.
            SceneKit.NewCircle(p, 2.5f, true);
            p.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Animator animator = p.AddComponent<Animator>();
            // Entry 0 is 4 long and fires "PlayCrySound" at 2; entry 1 is 0.4.
            animator.AddState("state", 0, 4f, true, new AnimationEvent(2f, "PlayCrySound"));
            animator.AddState("state", 1, 0.4f, true);
            Bird bird = p.AddComponent<Bird>();
            // Flies at speed 6; idle spells last 5 to 10 and flights 2 to 4.
            Assets.SetFields(bird, new
            {
                birdTransform = p.transform, birdRenderer = r, birdAnimator = animator, audioSource = SceneKit.NewAudio(p),
                birdCry = Assets.Clip("bird cries", 1f), birdFly = Assets.Clip("bird flaps", 1f),
                flySpeed = 6f, idleMinTime = 5f, idleMaxTime = 10f, flyMinTime = 2f, flyMaxTime = 4f, worldSizeData = Assets.WorldSize,
            });
        }

        /// <summary>Buzzes about on curves.</summary>
        private static void CreateFly()
        {
            GameObject p = Assets.NewWorldPrefab("Fly");
            // The fly has a renderer and a kinematic body but no collider.
            SpriteRenderer r = SceneKit.NewRenderer(p, Assets.Sprite("fly 1", 8, 8), 6);
            p.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            AnimationEngine.BasicAnimator animator = p.AddComponent<AnimationEngine.BasicAnimator>();
            SceneKit.Set(animator, "spriteRenderer", r);
            // Each FlyClips call builds a new list, so the X and Y axes get separate lists.
            SceneKit.Set(animator, "XAxisclips", FlyClips());
            SceneKit.Set(animator, "YAxisclips", FlyClips());
            CurveMoving moving = p.AddComponent<CurveMoving>();
            // Speed 3, step length 1 and reaching error 0.2.
            Assets.SetFields(moving, new { myrigidbody = p.GetComponent<Rigidbody2D>(), mytransform = p.transform, speed = 3f, stepLength = 1f, reachingError = 0.2f, maxDeflectionLevel = 0.01f });
            Fly fly = p.AddComponent<Fly>();
            // flyArea 2.5.
            Assets.SetFields(fly, new { mytransform = p.transform, moving, myanimator = animator, audioSource = SceneKit.NewAudio(p, Assets.Clip("fly buzzes", 2f), true), flyArea = 2.5f });
        }

        /// <summary>The fly's clips: +-1 sits, +-2 flies, on either axis.</summary>
        private static System.Collections.Generic.List<AnimationEngine.AnimationClip> FlyClips()
        {
            var clips = new System.Collections.Generic.List<AnimationEngine.AnimationClip>();
            // Four clips come out, named "fly 1", "fly -1", "fly 2" and "fly -2", each with ID
            // equal to the number.
            foreach (int id in new[] { 1, -1, 2, -2 })
            {
                // Every clip cycles the same two sprites with deltaFramesCount 4 and loop on.
                clips.Add(new AnimationEngine.AnimationClip
                {
                    clipName = "fly " + id, ID = id, loop = true, deltaFramesCount = 4,
                    sprites = new[] { Assets.Sprite("fly 1", 8, 8), Assets.Sprite("fly 2", 8, 8) },
                });
            }
            return clips;
        }

        /// <summary>Hatches flies after a while, or pops in a splash of acid when the player steps on it.</summary>
        private static void CreateEggsCluster()
        {
            // The splash prefab is made first because EggsCluster's AcidExplosion field points at
            // it; it removes itself after 1.
            GameObject splash = Assets.NewPrefab("Acid explosion");
            SceneKit.NewRenderer(splash, Assets.Sprite("acid splash"), 3);
            SceneKit.Set(splash.AddComponent<AutoSelfEliminator>(), "Elimination_Time", 1f);

            GameObject p = Assets.NewWorldPrefab("EggsCluster");
            SceneKit.NewRenderer(p, Assets.Sprite("eggs cluster"), 1);
            // A 0.7 × 0.5 trigger box.
            SceneKit.NewBox(p, 0.7f, 0.5f, true);
            Animator animator = p.AddComponent<Animator>();
            // Entry 0 is 2 long; entry 1 is 0.5 and passes false.
            animator.AddState("state", 0, 2f, true);
            animator.AddState("state", 1, 0.5f, false);
            EggsCluster eggs = p.AddComponent<EggsCluster>();
            // Incubation lasts 60 to 120, then 2 to 3 flies come from the "Fly" prefab; the
            // SaveableEntity is read from the world prefab.
            Assets.SetFields(eggs, new
            {
                saveableEntity = p.GetComponent<SaveableEntity>(), mytransform = p.transform, myanimator = animator,
                audioSource = SceneKit.NewAudio(p, Assets.Clip("eggs pop", 0.5f)), AcidExplosion = splash,
                incubationMinTime = 60f, incubationMaxTime = 120f, Fly = Assets.Prefab("Fly"), minFlyAmount = 2, maxFlyAmount = 3,
            });
        }

        // ------------------------------------------------------------ makers

        /// <summary>What every mob's root has.</summary>
        private class Body
        {
            public GameObject Root;
            public SpriteRenderer Renderer;
            public BoxCollider2D Collider;
            public Rigidbody2D Rigidbody;
            public Animator Animator;
            public AudioSource Audio;
            public EntityStats Stats;
            /// <summary>
            /// Mobs receive this as damageApplySystem, or as applySystem on RakeCyclope.
            /// </summary>
            public DamageApplySystem Damage;
            public MobVision Vision;
        }

        /// <summary>
        /// A mob's saveable root: its sprite and solid body (what the player sees and hits, with
        /// the info panel's name and health), a kinematic body, animator, sound, stats with that
        /// health, the effects (poisoning) and the damage it takes, and its vision from a point
        /// above its feet.
        /// </summary>
        private static Body NewBody(string prefab, int health)
        {
            var b = new Body();
            b.Root = Assets.NewWorldPrefab(prefab);
            // The sprite name is the lowercased prefab name, e.g. "SimpleWalkingMob" becomes
            // "simplewalkingmob".
            b.Renderer = SceneKit.NewRenderer(b.Root, Assets.Sprite(prefab.ToLowerInvariant()), 3);
            // No trigger flag is passed, unlike the detectors and the grass.
            b.Collider = SceneKit.NewBox(b.Root, 0.8f, 0.8f);
            b.Rigidbody = b.Root.AddComponent<Rigidbody2D>();
            // Kinematic with gravity scale 0.
            b.Rigidbody.bodyType = RigidbodyType2D.Kinematic;
            b.Rigidbody.gravityScale = 0f;
            b.Animator = b.Root.AddComponent<Animator>();
            b.Audio = SceneKit.NewAudio(b.Root);
            b.Stats = b.Root.AddComponent<EntityStats>();
            // The same health fills defaultHealth and maxHealth, and armor starts at 0.
            SceneKit.Set(b.Stats, "defaultHealth", health);
            SceneKit.Set(b.Stats, "maxHealth", health);
            SceneKit.Set(b.Stats, "defaultArmor", 0);
            // Every mob's EffectApplySystem gets the shared Assets.EffectsManager.
            SceneKit.Set(b.Root.AddComponent<EffectApplySystem>(), "effectsTypesManager", Assets.EffectsManager);
            b.Damage = b.Root.AddComponent<DamageApplySystem>();
            // The damage system is wired to this body's stats and transform, the DamageDisplay
            // prefab and the shared colors.
            Assets.SetFields(b.Damage, new { entityStats = b.Stats, entityTransform = b.Root.transform, damageDisplay = Assets.Prefab("DamageDisplay"), colorPallete = Assets.Colors });

            // The vision point is 0.2 above the root, and the root itself is set as MobVision's
            // exception.
            Transform eyes = SceneKit.NewObject("Vision point", b.Root.transform, 0, 0.2f).transform;
            b.Vision = b.Root.AddComponent<MobVision>();
            SceneKit.Set(b.Vision, "visionPoint", eyes);
            SceneKit.Set(b.Vision, "exception", b.Root);
            return b;
        }

        /// <summary>
        /// Base needs the default state, so each mob calls it only after its states are built; it
        /// also reads the root's SaveableEntity.
        /// </summary>
        private static void Base(Mob mob, Body b, string name, State defaultState)
        {
            Assets.SetFields(mob, new
            {
                mobName = name, mobTransform = b.Root.transform, saveableEntity = b.Root.GetComponent<SaveableEntity>(),
                entityStats = b.Stats, defaultState, animator = b.Animator, audioSource = b.Audio,
            });
        }

        /// <summary>
        /// Every state goes on the root. "mob" is set before the extra fields, so the fields object
        /// can add to it.
        /// </summary>
        private static T State<T>(Body b, Mob mob, object fields) where T : State
        {
            T state = b.Root.AddComponent<T>();
            SceneKit.Set(state, "mob", mob);
            Assets.SetFields(state, fields);
            return state;
        }

        /// <summary>
        /// Every Walk shares idle times of 2 to 4, a maximum walk time of 6, and the same idle and
        /// step clips.
        /// </summary>
        private static Walk NewWalk(Body b, Mob mob, Moving moving, int idle, int walk, float range, bool makeStops)
        {
            return State<Walk>(b, mob, new
            {
                moving, idleStateValue = idle, walkStateValue = walk, minIdleTime = 2f, maxIdleTime = 4f, maxWalkingTime = 6f,
                walkZoneRange = range, makeStops, idleSound = Assets.Clip("mob idles", 2f), walkSound = Assets.Clip("mob steps", 0.5f),
            });
        }

        /// <summary>
        /// Every Chase shares the same run and bite clips.
        /// </summary>
        private static Chase NewChase(Body b, Mob mob, Moving moving, Attacker attacker, int run, int attack, float minChaseDistance, float attackDistance)
        {
            return State<Chase>(b, mob, new
            {
                moving, attacker, runStateValue = run, attackStateValue = attack, minChaseDistance, attackDistance,
                walkSound = Assets.Clip("mob runs", 0.5f), attackSound = Assets.Clip("mob bites", 0.3f),
            });
        }

        /// <summary>
        /// Each loot object becomes an element of the state's "items" list; every death drops
        /// through the "WorldItem" prefab.
        /// </summary>
        private static Death NewDeath(Body b, Mob mob, int deathState, params object[] loot)
        {
            Death death = State<Death>(b, mob, new { deathStateValue = deathState, worldItem = Assets.Prefab("WorldItem"), deathSound = Assets.Clip("mob dies", 1f) });
            SceneKit.SetList(death, "items", loot);
            return death;
        }

        /// <summary>
        /// A detector of enemies: a trigger circle on "Ignore Raycast" (the player's look and the
        /// mobs' vision pass through it) that the "detectable enemy" triggers enter; it checks them
        /// with the mob's vision.
        /// </summary>
        private static EnemyDetector Detector(Body b, Mob mob, string name, float radius)
        {
            // The name tells the two detector kinds apart, as with "Enemy detector" and "Attack
            // detector".
            GameObject go = SceneKit.NewObject(name, b.Root.transform);
            go.layer = Layers.IgnoreRaycast;
            SceneKit.NewCircle(go, radius, true);
            EnemyDetector detector = go.AddComponent<EnemyDetector>();
            // Threat and friend lists start empty; detection goes through this body's MobVision
            // with detectLandedEnemiesOnly on.
            Assets.SetFields(detector, new
            {
                thisMob = mob, useVision = true, vision = b.Vision, detectLandedEnemiesOnly = true,
                mobThreats = new SaveableEntity[0], friendlyMobs = new SaveableEntity[0],
            });
            return detector;
        }

        private static DirectMoving Direct(Body b, float speed)
        {
            DirectMoving moving = b.Root.AddComponent<DirectMoving>();
            // Multiplier 1 and reaching error 0.1 for every direct mover.
            Assets.SetFields(moving, new { myrigidbody = b.Rigidbody, mytransform = b.Root.transform, speed, multiplier = 1f, reachingError = 0.1f });
            return moving;
        }

        private static CurveMoving Curve(Body b, float speed, float stepLength, float reachingError)
        {
            CurveMoving moving = b.Root.AddComponent<CurveMoving>();
            // Every curve mover uses curveness 1 and maxDeflectionLevel 0.01.
            Assets.SetFields(moving, new
            {
                myrigidbody = b.Rigidbody, mytransform = b.Root.transform, speed, multiplier = 1f, stepLength, reachingError,
                curveType = CurveMoving.CurveTypes.Qubic, curveness = 1f, maxDeflectionLevel = 0.01f,
            });
            return moving;
        }

        private static MobFlipper Flipper(Body b, Moving moving)
        {
            MobFlipper flipper = b.Root.AddComponent<MobFlipper>();
            // moving may be null, as on PlantShooter; isRightDefault is true for every mob.
            Assets.SetFields(flipper, new { mobRenderer = b.Renderer, mobTransform = b.Root.transform, moving, isRightDefault = true });
            return flipper;
        }
    }
}
