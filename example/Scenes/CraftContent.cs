// The host's stand-in for the Unity editor's assets of crafting and building: the crafted Things
// and a blueprint, the player's recipes, the buildings (wall, door, chest, sign, roof, garden
// bed, workbench, bonfire, crafting table) with their building recipes and ghost layouts, and the
// right halves of the inventory screen that the chest and the craft stations open.
using System.Collections.Generic;
using BuildingsEngine;
using Crafting;
using GameGUI;
using GameGUI.Crafting;
using GameGUI.Inventory;
using Lightning;
using Recipes;
using ThingEngine;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using World;
using World.Events.Nature;

namespace Example.Scenes
{
    public static class CraftContent
    {
        public static void Create()
        {
            // Solid nature objects: no building can stand on them.
            Assets.Prefab("Tree").AddComponent<RigidObject>();
            Assets.Prefab("Stone pile").AddComponent<RigidObject>();

            Assets.NewThing("Stone brick", 10, true);
            Assets.NewThing("Stone knife", 1, true);
            Assets.NewThing("Plank", 20, true);
            Assets.NewThing("Baked apple", 10, true, Assets.Property<Food>(new { hungaryvalue = 25 }));
            Assets.NewThing("Herbal bandage", 5, true, Assets.Property<Healthing>(new { healthvalue = 15 }));

            // the player's recipes
            Assets.NewRecipe<Recipe>("Stone brick", new { elements = Elements(("Stone", 2)), products = Elements(("Stone brick", 1)) }, true);
            // put straight into the use slot while it is free
            Assets.NewRecipe<Recipe>("Herbal bandage", new { elements = Elements(("Berries", 2)), products = Elements(("Herbal bandage", 1)), putTag = Recipe.PutTags.Use }, true);
            Recipe knife = Assets.NewRecipe<Recipe>("Stone knife", new { elements = Elements(("Stick", 1), ("Stone", 1)), products = Elements(("Stone knife", 1)) }, false);
            // the craft lines' recipes (only the first element and product count)
            Recipe plank = Assets.NewRecipe<Recipe>("Plank", new { Crafttime = 3, elements = Elements(("Log", 1)), products = Elements(("Plank", 2)) }, false);
            Recipe bakedApple = Assets.NewRecipe<Recipe>("Baked apple", new { Crafttime = 3, elements = Elements(("Apple", 1)), products = Elements(("Baked apple", 1)) }, false);

            CreateRightHalves();

            // ---- the buildings and their recipes
            (GameObject wallUpDown, GameObject wallRightLeft) = Walls();
            BuildingRecipe("Wall", wallUpDown, wallRightLeft, Layout("Wall", "wall horizontal", 1, 0.25f), Layout("Wall vertical", "wall vertical", 0.25f, 1), true, ("Stone", 2));
            (GameObject doorUpDown, GameObject doorRightLeft) = Doors();
            BuildingRecipe("Door", doorUpDown, doorRightLeft, Layout("Door", "door horizontal", 1, 0.25f), Layout("Door vertical", "door vertical", 0.25f, 1), true, ("Stick", 1), ("Stone", 1));
            GameObject chest = Chest();
            Recipe chestRecipe = BuildingRecipe("Chest", chest, chest, Layout("Chest", "chest", 0.8f, 0.6f), null, false, ("Stick", 1), ("Stone", 2));
            GameObject sign = Sign();
            BuildingRecipe("Sign", sign, sign, Layout("Sign", "sign", 0.6f, 0.6f), null, false, ("Stick", 1));
            GameObject roof = Roof();
            BuildingRecipe("Roof", roof, roof, Layout("Roof", "roof", 1, 1), null, false, ("Stick", 1));
            GameObject gardenbed = Gardenbed();
            BuildingRecipe("Gardenbed", gardenbed, gardenbed, Layout("Gardenbed", "gardenbed", 1, 1), null, false, ("Stone", 1));
            GameObject workbench = Workbench(plank);
            BuildingRecipe("Workbench", workbench, workbench, Layout("Workbench", "workbench", 1, 0.6f), null, false, ("Stone", 2));
            GameObject bonfire = Bonfire(bakedApple);
            BuildingRecipe("Bonfire", bonfire, bonfire, Layout("Bonfire", "bonfire", 0.8f, 0.8f), null, false, ("Stone", 2));
            GameObject table = CraftingTable(Assets.Recipes["Stone brick"], knife);
            BuildingRecipe("Crafting table", table, table, Layout("Crafting table", "crafting table", 1, 0.6f), null, false, ("Stick", 1), ("Stone", 1));

            // the chest's recipe is not known from the start: its blueprint, found lying about, opens it
            Assets.StartRecipes.Remove(chestRecipe);
            Thing blueprint = Assets.NewThing("Chest blueprint", 1, true, Assets.Property<Blueprint>(new { lockedrecipe = chestRecipe }));
            SceneKit.Append(Assets.Locations[WorldContent.PlainLocation], "itemsData",
                new { thing = blueprint, spawnChance = 30, objectType = Database.Locations.ItemData.ObjectType.Grounded, minAmount = 1, maxAmount = 1 });
        }

        private static List<CraftElement> Elements(params (string thing, int amount)[] elements)
        {
            var list = new List<CraftElement>();
            foreach ((string thing, int amount) in elements) list.Add(Assets.Element(thing, amount));
            return list;
        }

        /// <summary>
        /// A building recipe (a start recipe) with its prefabs and ghost layouts; one layout
        /// prefab serves both directions when the right-left one is null.
        /// </summary>
        private static BuildingRecipe BuildingRecipe(string name, GameObject upDown, GameObject rightLeft, GameObject upDownLayout,
            GameObject rightLeftLayout, bool grid, params (string thing, int amount)[] elements)
        {
            return Assets.NewRecipe<BuildingRecipe>(name, new
            {
                BuildingUpDownLayoutPrefab = upDownLayout,
                BuildingRightLeftLayoutPrefab = rightLeftLayout ?? upDownLayout,
                BuildingUpDownPrefab = upDown,
                BuildingRightLeftPrefab = rightLeft,
                buildingIcon = Assets.Sprite(name.ToLowerInvariant() + " icon"),
                buildingName = name,
                useGridWhilePutting = grid,
                elements = Elements(elements),
            }, true);
        }

        // ------------------------------------------------------------ ghost layouts

        /// <summary>
        /// The ghost of a building: its sprite tinted green or red, a trigger a little smaller than
        /// the building (neighbours may touch), a kinematic body, and "[Q] - place" above it. On
        /// "Ignore Raycast", so the player's vision looks through it.
        /// </summary>
        private static GameObject Layout(string name, string sprite, float width, float height)
        {
            GameObject p = Assets.NewPrefab(name + " layout");
            p.layer = Layers.IgnoreRaycast;
            SpriteRenderer r = SceneKit.NewRenderer(p, Assets.Sprite(sprite, width * 32, height * 32), 10);
            SceneKit.NewBox(p, width * 0.9f, height * 0.9f, true);
            p.AddComponent<Rigidbody2D>().gravityScale = 0f;
            (GameObject _, Text place) = WorldContent.WorldCanvas(p);
            BuildingLayoutModel model = p.AddComponent<BuildingLayoutModel>();
            SceneKit.Set(model, "spriteRenderers", new[] { r });
            SceneKit.Set(model, "PlaceKeyInfo", place);
            return p;
        }

        // ------------------------------------------------------------ buildings

        /// <summary>A saved world object with a sprite, a collider and, if solid, a RigidObject.</summary>
        private static GameObject NewBuilding(string name, string sprite, float width, float height, bool solid = true)
        {
            GameObject p = Assets.NewWorldPrefab(name);
            SceneKit.NewRenderer(p, Assets.Sprite(sprite, width * 32, height * 32), 2);
            SceneKit.NewBox(p, width, height, !solid);
            if (solid) p.AddComponent<RigidObject>();
            return p;
        }

        /// <summary>Name, armor, and half of an earthquake's damage.</summary>
        private static void Values(Building building, string name, float armor)
        {
            SceneKit.Set(building, "buildingName", name);
            SceneKit.Set(building, "armor", armor);
            SceneKit.Set(building, "maxArmor", armor);
            SceneKit.Set(building.gameObject.AddComponent<EarthquakeTarget>(), "procentOfEarthquakeDamage", 0.5f);
        }

        private static (GameObject, GameObject) Walls()
        {
            GameObject upDown = NewBuilding("Wall", "wall horizontal", 1, 0.25f);
            Values(upDown.AddComponent<Wall>(), "Wall", 50);
            GameObject rightLeft = NewBuilding("Wall vertical", "wall vertical", 0.25f, 1);
            Values(rightLeft.AddComponent<Wall>(), "Wall", 50);
            return (upDown, rightLeft);
        }

        /// <summary>A door: a wall that opens (sprite and sound) while the player passes its trigger.</summary>
        private static (GameObject, GameObject) Doors()
        {
            var doors = new GameObject[2];
            string[] names = { "Door", "Door vertical" };
            string[] kinds = { "horizontal", "vertical" };
            for (int i = 0; i < 2; i++)
            {
                GameObject p = NewBuilding(names[i], "door " + kinds[i] + " closed", i == 0 ? 1 : 0.25f, i == 0 ? 0.25f : 1, false);
                p.AddComponent<RigidObject>();
                Values(p.AddComponent<Wall>(), "Door", 40);
                Door door = p.AddComponent<Door>();
                SceneKit.Set(door, "doorRenderer", p.GetComponent<SpriteRenderer>());
                SceneKit.Set(door, "openedDoor", Assets.Sprite("door " + kinds[i] + " opened"));
                SceneKit.Set(door, "closedDoor", Assets.Sprite("door " + kinds[i] + " closed"));
                SceneKit.Set(door, "audioSource", SceneKit.NewAudio(p));
                SceneKit.Set(door, "openingDoorSound", Assets.Clip("door opens", 0.5f));
                SceneKit.Set(door, "closingDoorSound", Assets.Clip("door closes", 0.5f));
                doors[i] = p;
            }
            return (doors[0], doors[1]);
        }

        private static GameObject Chest()
        {
            GameObject p = NewBuilding("Chest", "chest", 0.8f, 0.6f);
            (GameObject canvas, Text info) = WorldContent.WorldCanvas(p);
            Chest chest = p.AddComponent<Chest>();
            Values(chest, "Chest", 40);
            SceneKit.Set(chest, "MyCanvas", (RectTransform)canvas.transform);
            SceneKit.Set(chest, "InteractionInfoT", info);
            SceneKit.Set(chest, "RightHalfPrefab", Assets.Prefab("Chest half"));
            SceneKit.Set(chest, "slotesCount", 10);
            return p;
        }

        /// <summary>
        /// A sign: looking at it shows its text and "|E| - edit"; E makes the text editable (the
        /// input field's changes go to Sign.OnContentChanged) with a close button (Sign.CloseInput).
        /// </summary>
        private static GameObject Sign()
        {
            GameObject p = NewBuilding("Sign", "sign", 0.6f, 0.6f);
            (GameObject canvas, Text info) = WorldContent.WorldCanvas(p);
            InputField field = SceneKit.NewUi("Sign text", canvas.transform).AddComponent<InputField>();
            Button close = SceneKit.NewButton("Sign close", canvas.transform, "X");
            Sign sign = p.AddComponent<Sign>();
            SceneKit.Set(sign, "Canvas", canvas);
            SceneKit.Set(sign, "interactionInfoT", info);
            SceneKit.Set(sign, "contentField", field);
            SceneKit.Set(sign, "closeButton", close.gameObject);
            SceneKit.Set(sign, "defaultText", "...");
            field.onValueChanged.AddPersistentListener(sign, nameof(BuildingsEngine.Sign.OnContentChanged));
            SceneKit.OnClick(close, sign, nameof(BuildingsEngine.Sign.CloseInput));
            canvas.SetActive(false);
            return p;
        }

        /// <summary>A roof: a tile map that fades while the player is under it (not solid, not seen).</summary>
        private static GameObject Roof()
        {
            GameObject p = Assets.NewWorldPrefab("Roof");
            p.layer = Layers.IgnoreRaycast;
            Tilemap tilemap = p.AddComponent<Tilemap>();
            SceneKit.NewBox(p, 1, 1, true);
            Roof roof = p.AddComponent<Roof>();
            SceneKit.Set(roof, "tilemap", tilemap);
            SceneKit.Set(roof, "visibility", 0.3f);
            return p;
        }

        private static GameObject Gardenbed()
        {
            GameObject p = NewBuilding("Gardenbed", "gardenbed", 1, 1);
            p.AddComponent<Gardenbed>();
            return p;
        }

        /// <summary>A craft station: its craft lines (saved) and E that opens them beside the inventory.</summary>
        private static GameObject CraftStation(string name, string sprite, float width, float height, int lines, int fuelSlots, params Recipe[] recipes)
        {
            GameObject p = NewBuilding(name, sprite, width, height);
            (GameObject canvas, Text info) = WorldContent.WorldCanvas(p);
            CraftLinesHandler handler = p.AddComponent<CraftLinesHandler>();
            SceneKit.Set(handler, "linesCount", lines);
            SceneKit.Set(handler, "recipies", recipes);
            SceneKit.Set(handler, "fuelSlotes", fuelSlots);
            CraftStation station = p.AddComponent<CraftStation>();
            SceneKit.Set(station, "canvas", (RectTransform)canvas.transform);
            SceneKit.Set(station, "InteractionInfoT", info);
            SceneKit.Set(station, "craftHandlerRightHalfPrefab", Assets.Prefab("Craft lines half"));
            SceneKit.Set(station, "craftLinesHandler", handler);
            return p;
        }

        /// <summary>Three lines without fuel: logs into planks.</summary>
        private static GameObject Workbench(Recipe plank)
        {
            return CraftStation("Workbench", "workbench", 1, 0.6f, 3, 0, plank);
        }

        /// <summary>One line with two fuel slots: apples baked; it burns, sounds and lights while fuel lasts.</summary>
        private static GameObject Bonfire(Recipe bakedApple)
        {
            GameObject p = CraftStation("Bonfire", "bonfire", 0.8f, 0.8f, 1, 2, bakedApple);
            Animator animator = p.AddComponent<Animator>();
            animator.AddState("state", 0, 1f, true);
            animator.AddState("state", 1, 0.5f, true);
            GameObject lightObject = SceneKit.NewObject("Fire light", p.transform);
            Light light = lightObject.AddComponent<Light>();
            LightSourceHandler lightHandler = lightObject.AddComponent<LightSourceHandler>();
            SceneKit.Set(lightHandler, "source", light);
            SceneKit.Set(lightHandler, "intensity", 1f);
            Bonfire bonfire = p.AddComponent<Bonfire>();
            SceneKit.Set(bonfire, "myanimator", animator);
            SceneKit.Set(bonfire, "audioSource", SceneKit.NewAudio(p, Assets.Clip("fire crackles", 3f), true));
            SceneKit.Set(bonfire, "lightHandler", lightHandler);
            SceneKit.Set(bonfire, "handler", p.GetComponent<CraftLinesHandler>());
            return p;
        }

        /// <summary>A table that lists its recipes, each crafted by the player at a click.</summary>
        private static GameObject CraftingTable(params Recipe[] recipes)
        {
            GameObject p = NewBuilding("Crafting table", "crafting table", 1, 0.6f);
            (GameObject canvas, Text info) = WorldContent.WorldCanvas(p);
            SelectableRecipeCraftStation station = p.AddComponent<SelectableRecipeCraftStation>();
            SceneKit.Set(station, "recipes", recipes);
            SceneKit.Set(station, "canvas", (RectTransform)canvas.transform);
            SceneKit.Set(station, "InteractionInfoT", info);
            SceneKit.Set(station, "SelectableRecipeRightHalf", Assets.Prefab("Recipes half"));
            return p;
        }

        // ------------------------------------------------------------ right halves of the inventory screen

        private static void CreateRightHalves()
        {
            // a chest's content
            GameObject chest = Assets.NewPrefab("Chest half", true);
            var slots = new Slote[10];
            for (int i = 0; i < slots.Length; i++) slots[i] = GuiScene.SloteView("Chest slot " + (i + 1), chest.transform);
            SceneKit.Set(chest.AddComponent<SimpleInventoryHalf>(), "slotes", slots);

            // a craft station's lines: resource, progress and result of each, fuel slots and fuel
            GameObject lines = Assets.NewPrefab("Craft lines half", true);
            var resources = new Slote[5];
            var progress = new Slider[5];
            var results = new Slote[5];
            for (int i = 0; i < 5; i++)
            {
                resources[i] = GuiScene.SloteView("Resource slot " + (i + 1), lines.transform);
                progress[i] = SceneKit.NewSlider("Progress " + (i + 1), lines.transform);
                results[i] = GuiScene.SloteView("Result slot " + (i + 1), lines.transform);
            }
            var fuel = new[] { GuiScene.SloteView("Fuel slot 1", lines.transform), GuiScene.SloteView("Fuel slot 2", lines.transform) };
            CraftLineHandlerRightHalf half = lines.AddComponent<CraftLineHandlerRightHalf>();
            SceneKit.Set(half, "totalLinesCount", 5);
            SceneKit.Set(half, "resourceSlotes", resources);
            SceneKit.Set(half, "processSliders", progress);
            SceneKit.Set(half, "resultSlotes", results);
            SceneKit.Set(half, "fuelSlotes", fuel);
            SceneKit.Set(half, "fuelSlider", SceneKit.NewSlider("Fuel", lines.transform));

            // a recipe of a crafting table, with its craft button
            GameObject recipe = Assets.NewPrefab("Selectable recipe", true);
            var elements = new ItemAmountDisplay[4];
            for (int i = 0; i < elements.Length; i++) elements[i] = GuiScene.ItemAmount("Element " + (i + 1), recipe.transform);
            var products = new[] { GuiScene.ItemAmount("Product", recipe.transform) };
            Button craft = SceneKit.NewButton("Craft button", recipe.transform, "Craft");
            SelectableRecipeDisplay display = recipe.AddComponent<SelectableRecipeDisplay>();
            SceneKit.Set(display, "elementsSlotes", elements);
            SceneKit.Set(display, "productsSlotes", products);
            SceneKit.Set(display, "CraftButton", craft.GetComponent<Image>());
            SceneKit.Set(display, "colorPallete", Assets.Colors);
            SceneKit.OnClick(craft, display, nameof(SelectableRecipeDisplay.TryCraft));

            // a crafting table's recipes
            GameObject table = Assets.NewPrefab("Recipes half", true);
            GameObject list = SceneKit.NewUi("Recipes", table.transform);
            SelectableRecipeRightHalf recipes = table.AddComponent<SelectableRecipeRightHalf>();
            SceneKit.Set(recipes, "RecipeDisplay", recipe);
            SceneKit.Set(recipes, "RecipesDisplaysParent", (RectTransform)list.transform);
        }
    }
}
