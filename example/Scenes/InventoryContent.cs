// The host's stand-in for the Unity editor's assets and Game scene, the inventory's and the effects'
// part: the usable Things (healing, poisoned food, an antidote drink with its sound, a radioactive
// rock, a blueprint and its recipe), wear with armor and a pocket; and, placed in the scene, a supply
// crate that drops them (E) and a radiation zone, both south of the player's start.
using EffectsEngine;
using Recipes;
using ThingEngine;
using UnityEngine;
using UnityEngine.UI;
using World;

namespace Example.Scenes
{
    public static class InventoryContent
    {
        public static void Create()
        {
            Assets.NewThing("Bandage", 5, true, Assets.Property<Healthing>(new { healthvalue = 20 }));
            Assets.NewThing("Rotten meat", 5, true,
                Assets.Property<Food>(new { hungaryvalue = 10 }),
                Assets.Property<PoisoningUsageEffect>(new
                {
                    effectPattern = Assets.Effect<StomackPoisoningEffect>("Stomach poisoning"),
                    hungaryValuePerStep = 2f, healthValuePerStep = 1f, deltaTime = 2f, stepsCount = 10,
                }));
            Assets.NewThing("Antidote", 5, true,
                Assets.Property<Drink>(new { thirstValue = 5 }),
                Assets.Property<DeactivatePoisoningEffect>(),
                Assets.Property<UsageSound>(new { sound = Assets.Clip("gulp", 0.5f) }));
            Assets.NewThing("Glowing rock", 1, true, Assets.Property<RadioactiveUsage>(new
            {
                effectPattern = Assets.Effect<RadiationPoisoningEffect>("Radiation poisoning"),
                radiationPerStep = 1f, deltaTime = 1f, stepsCount = 10,
            }));
            Recipe bandage = Assets.NewRecipe<Recipe>("Bandage", new
            {
                putTag = Recipe.PutTags.Use,
                elements = new[] { Assets.Element("Shirt", 1) },
                products = new[] { Assets.Element("Bandage", 2) },
            }, false);
            Assets.NewThing("Bandage blueprint", 1, true, Assets.Property<Blueprint>(new { lockedrecipe = bandage }));
            Assets.NewThing("Helmet", 1, true, Assets.Property<HeadWear>(new { inGameImage = Assets.Sprite("helmet worn"), armor = 10, radiationArmor = 50 }));
            Assets.NewThing("Jacket", 1, true, Assets.Property<BodyWear>(new
            {
                inGameImage = Assets.Sprite("jacket worn"), handInGameImage = Assets.Sprite("jacket hand"), armor = 20, chemicalArmor = 20,
            }));
            Assets.NewThing("Backpack", 1, true, Assets.Property<Pocket>(new { inGameImage = Assets.Sprite("backpack worn"), addedSlotesCount = 5 }));
        }

        public static void Build(GameContext ctx)
        {
            // a crate the player opens with E: it drops one stack of each of these
            GameObject crate = SceneKit.NewObject("Supply crate", null, -4, -4);
            SceneKit.NewRenderer(crate, Assets.Sprite("supply crate"), 2);
            SceneKit.NewBox(crate, 0.8f, 0.6f);
            (GameObject _, Text text) = WorldContent.WorldCanvas(crate);
            CollectableEntity entity = crate.AddComponent<CollectableEntity>();
            SceneKit.Set(entity, "worldItemPrefab", Assets.Prefab("WorldItem"));
            SceneKit.Set(entity, "InteractionInfoT", text);
            SceneKit.SetList(entity, "items",
                Stack("Apple", 3), Stack("Water bottle", 2), Stack("Bandage", 2), Stack("Rotten meat", 2), Stack("Antidote", 2),
                Stack("Glowing rock", 1), Stack("Bandage blueprint", 1), Stack("Helmet", 1), Stack("Jacket", 1), Stack("Backpack", 1));

            // a 3 x 3 radiation zone
            GameObject zone = SceneKit.NewObject("Radiation zone", null, 4, -4);
            zone.layer = Layers.IgnoreRaycast;
            SceneKit.NewRenderer(zone, Assets.Sprite("radiation zone", 96, 96), -50);
            SceneKit.NewBox(zone, 3, 3, true);
            RadiationZone radiation = zone.AddComponent<RadiationZone>();
            SceneKit.Set(radiation, "radiationEffectPattern", Assets.Effect<RadiationPoisoningEffect>("Radiation poisoning"));
            SceneKit.Set(radiation, "damagePerStep", 0.5f);
            SceneKit.Set(radiation, "deltaTime", 1f);
            SceneKit.Set(radiation, "stepsCount", 5);
        }

        private static object Stack(string thing, int amount)
        {
            return new { thing = Assets.Thing(thing), minamount = amount, maxaomunt = amount };
        }
    }
}
