// The host's stand-in for the Unity editor's Game scene, the GUI's part: a canvas with the
// MenuController and its pages "Game" (the HUD: stats, effects, the use slot, bullets, the info
// panel), "Inventory" (the main slots and the equipment half), "Craft", "Map" and
// "You died"; the displays that work on every page (inventory, craft, map, info) sit on the canvas,
// the blood, the messages and the error display beside the pages.
using System.Collections.Generic;
using ErrorHandling;
using GameGUI;
using GameGUI.Crafting;
using GameGUI.Effects;
using GameGUI.Inventory;
using GameGUI.Map;
using GameGUI.VisualEffects;
using MenuEngine;
using PlayerSystems;
using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>
    /// Builds the GUI into ctx: first the canvas with its MenuController and five page objects,
    /// then each page's widgets, then the messages and the error panel. It reads player and world
    /// objects from ctx, so PlayerScene.Build and GameSystemsScene.Build must run first, as
    /// GameScene.Parts orders them. CreateAssets must also have made the prefabs looked up with
    /// Assets.Prefab.
    /// </summary>
    public static class GuiScene
    {
        /// <summary>
        /// Each name is used three ways: as the page object's name, as the Page's Name, and as a
        /// transition target in other pages. One constant keeps the three matching.
        /// </summary>
        public const string GamePage = "Game";
        public const string InventoryPage = "Inventory";
        public const string CraftPage = "Craft";
        public const string MapPage = "Map";
        public const string DeathPage = "You died";

        /// <summary>The GUI's prefabs (made with the assets).</summary>
        public static void CreateAssets()
        {
            // a recipe in the craft list (PlayerCraftDisplay.recipeSlote)
            GameObject recipe = Assets.NewPrefab("Recipe slot", true);
            // The same builder makes the selected recipe on the Craft page, so the prefab and that
            // display share one layout.
            RecipeSlote(recipe);

            // a sector on the map (MapDisplay.tile)
            GameObject tile = Assets.NewPrefab("Map tile", true);
            // The map tile is a bare Image. MapDisplay gets it as its tile prefab.
            tile.AddComponent<Image>();

            // blood splashes on the screen (ScreenBloodDisplay.bloodObjects)
            for (int i = 1; i <= 2; i++)
            {
                // This makes "Blood 1" and "Blood 2", the exact names BuildHud looks up. A third
                // splash needs both the loop bound and that array changed.
                GameObject blood = Assets.NewPrefab("Blood " + i, true);
                Image image = blood.AddComponent<Image>();
                image.sprite = Assets.Sprite("blood " + i);
                BloodObject bloodObject = blood.AddComponent<BloodObject>();
                SceneKit.Set(bloodObject, "image", image);
                SceneKit.Set(bloodObject, "disappearingTime", 2f);
            }
        }

        public static void Build(GameContext ctx)
        {
            GameObject canvas = SceneKit.NewUi("Canvas");
            ctx.Canvas = canvas;
            Transform c = canvas.transform;
            // The MenuController and the displays meant to work on any page are put on the canvas
            // itself rather than on a page object.
            ctx.Menu = canvas.AddComponent<MenuController>();

            GameObject game = SceneKit.NewUi(GamePage, c);
            GameObject inventory = SceneKit.NewUi(InventoryPage, c);
            GameObject craft = SceneKit.NewUi(CraftPage, c);
            GameObject map = SceneKit.NewUi(MapPage, c);
            GameObject died = SceneKit.NewUi(DeathPage, c);

            // Each page lists the pages it can go to, each with TransitionType None. For example,
            // the Inventory page gets two transitions, to "Game" and "You died", while "You died"
            // gets only "Game".
            SceneKit.Set(ctx.Menu, "pages", new[]
            {
                Page(GamePage, game, MapPage, DeathPage),
                Page(InventoryPage, inventory, GamePage, DeathPage),
                Page(CraftPage, craft, GamePage, DeathPage),
                Page(MapPage, map, GamePage, DeathPage),
                Page(DeathPage, died, GamePage),
            });
            SceneKit.Set(ctx.Menu, "StartPageName", GamePage);

            // These builders read ctx.Canvas and ctx.Menu, set above, and player objects such as
            // ctx.Stats, ctx.Inventory and ctx.DeathHandler, which must already be in ctx.
            BuildHud(ctx, game.transform);
            BuildInventory(ctx, inventory.transform);
            BuildCraft(ctx, craft.transform);
            BuildMap(ctx, map.transform);
            BuildDeath(ctx, died.transform);

            // ---- beside the pages: messages and errors
            GameObject messages = SceneKit.NewUi("Messages", c);
            ctx.Messages = messages.AddComponent<MessageDisplay>();
            // This makes six lines named "Message 1" to "Message 6". The array's length sets how
            // many lines the display gets.
            var lines = new Text[6];
            for (int i = 0; i < lines.Length; i++) lines[i] = SceneKit.NewText("Message " + (i + 1), messages.transform);
            SceneKit.Set(ctx.Messages, "messagesT", lines);
            SceneKit.Set(ctx.Messages, "CooldownTime", 3f);

            GameObject errorPanel = SceneKit.NewUi("Error", c);
            Text errorText = SceneKit.NewText("Error text", errorPanel.transform);
            // The handler sits on its own root object, not under the canvas. It points at the
            // panel and its text.
            ErrorHandler errors = SceneKit.NewObject("ErrorHandler").AddComponent<ErrorHandler>();
            SceneKit.Set(errors, "display", errorPanel);
            SceneKit.Set(errors, "textArea", errorText);
        }

        /// <summary>
        /// With no names after pageObject, the page gets an empty transition array, not null.
        /// </summary>
        private static Page Page(string name, GameObject pageObject, params string[] closedBy)
        {
            var transitions = new List<Transition>();
            foreach (string target in closedBy)
            {
                transitions.Add(new Transition { transition = target, TransitionType = Transition.TransitionTypeEnum.None });
            }
            return new Page { Name = name, PageObject = pageObject, transitions = transitions.ToArray() };
        }

        // ------------------------------------------------------------ "Game": the HUD

        private static void BuildHud(GameContext ctx, Transform page)
        {
            // There are three slider-and-text pairs, for health, hunger and thirst, all fed from
            // the player's EntityStats. The field names are passed as the display spells them.
            GameObject statsObject = SceneKit.NewUi("Stats", page);
            PlayerStatsDisplay stats = statsObject.AddComponent<PlayerStatsDisplay>();
            SceneKit.Set(stats, "playerStats", ctx.Stats);
            SceneKit.Set(stats, "healthSl", SceneKit.NewSlider("Health", statsObject.transform));
            SceneKit.Set(stats, "healthT", SceneKit.NewText("Health value", statsObject.transform));
            SceneKit.Set(stats, "hungarySl", SceneKit.NewSlider("Hunger", statsObject.transform));
            SceneKit.Set(stats, "hungaryT", SceneKit.NewText("Hunger value", statsObject.transform));
            SceneKit.Set(stats, "thirstSl", SceneKit.NewSlider("Thirst", statsObject.transform));
            SceneKit.Set(stats, "thirstT", SceneKit.NewText("Thirst value", statsObject.transform));

            GameObject effectsObject = SceneKit.NewUi("Effects", page);
            EffectsDisplay effects = effectsObject.AddComponent<EffectsDisplay>();
            // There are four icon slots. Each slot holds a child iconObject with the Icon image
            // and the Time text, and the EffectIcon on the slot is given that child.
            var icons = new EffectIcon[4];
            for (int i = 0; i < icons.Length; i++)
            {
                GameObject slot = SceneKit.NewUi("Effect " + (i + 1), effectsObject.transform);
                GameObject iconObject = SceneKit.NewUi("Effect " + (i + 1) + " icon", slot.transform);
                icons[i] = slot.AddComponent<EffectIcon>();
                SceneKit.Set(icons[i], "iconObject", iconObject);
                SceneKit.Set(icons[i], "icon", SceneKit.NewImage("Icon", iconObject.transform));
                SceneKit.Set(icons[i], "timeT", SceneKit.NewText("Time", iconObject.transform));
            }
            SceneKit.Set(effects, "effectApplySystem", ctx.Effects);
            SceneKit.Set(effects, "effectIcons", icons);

            GameObject useObject = SceneKit.NewUi("Use", page);
            GameObject useSlot = SceneKit.NewUi("Use slot display", useObject.transform);
            // The slot display sits on a child object. It is handed to the UseGameDisplay on the
            // parent, which also gets the player's inventory.
            UseSloteDisplay useSlotDisplay = useSlot.AddComponent<UseSloteDisplay>();
            SceneKit.Set(useSlotDisplay, "itemAmountDisplay", ItemAmount("Item", useSlot.transform));
            SceneKit.Set(useSlotDisplay, "strengthSl", SceneKit.NewSlider("Strength", useSlot.transform));
            UseGameDisplay useDisplay = useObject.AddComponent<UseGameDisplay>();
            SceneKit.Set(useDisplay, "sloteDisplay", useSlotDisplay);
            SceneKit.Set(useDisplay, "playerInventory", ctx.Inventory);

            GameObject bulletsObject = SceneKit.NewUi("Bullets", page);
            GameObject bulletSlot = SceneKit.NewUi("Bullet display", bulletsObject.transform);
            // Unlike the use slot, the bullet display sits on the parent object and gets the child
            // slot object itself as slote.
            UsableBulletDisplay bullets = bulletsObject.AddComponent<UsableBulletDisplay>();
            SceneKit.Set(bullets, "playerInventory", ctx.Inventory);
            SceneKit.Set(bullets, "slote", bulletSlot);
            SceneKit.Set(bullets, "itemAmountDisplay", ItemAmount("Item", bulletSlot.transform));
            SceneKit.Set(bullets, "strengthSl", SceneKit.NewSlider("Strength", bulletSlot.transform));

            // the panel that names what the player looks at (ShowingInfoSystem sits on the canvas)
            GameObject info = SceneKit.NewUi("Info", page);
            // ShowingInfoSystem is added to the canvas, not to the panel. The panel, its name text
            // and its health bar are passed in, with the player's SimpleVision as the source.
            ShowingInfoSystem showing = ctx.Canvas.AddComponent<ShowingInfoSystem>();
            SceneKit.Set(showing, "vision", ctx.Vision);
            SceneKit.Set(showing, "InfoPanel", info);
            SceneKit.Set(showing, "objectName", SceneKit.NewText("Info name", info.transform));
            SceneKit.Set(showing, "objectHealthSl", SceneKit.NewSlider("Info health", info.transform));
            SceneKit.Set(showing, "objectHealthT", SceneKit.NewText("Info health value", info.transform));
            SceneKit.Set(showing, "showingInfoDistance", 3f);

            // beside the pages: a splash fades on while the "You died" page hides the HUD
            GameObject bloodObject = SceneKit.NewUi("Blood", ctx.Canvas.transform);
            ScreenBloodDisplay blood = bloodObject.AddComponent<ScreenBloodDisplay>();
            // The cast throws InvalidCastException if the object's transform is not a
            // RectTransform.
            SceneKit.Set(blood, "bloodParentObject", (RectTransform)bloodObject.transform);
            // The prefabs are looked up by the names CreateAssets gives them, so CreateAssets must
            // run before Build.
            SceneKit.Set(blood, "bloodObjects", new[] { Assets.Prefab("Blood 1"), Assets.Prefab("Blood 2") });
            SceneKit.Set(blood, "entityStats", ctx.Stats);
            // The display is given both the player's stats and the player's damage system.
            SceneKit.Set(blood, "damageApplySystem", ctx.Damage);
        }

        // ------------------------------------------------------------ "Inventory"

        private static void BuildInventory(GameContext ctx, Transform page)
        {
            GameObject slotsObject = SceneKit.NewUi("Slots", page);
            // the main slots and the 5 that a pocket adds (dim while there is no pocket)
            var slots = new Slote[PlayerSystems.InventorySystem.PlayerInventory.MAX_SLOTES_AMOUNT_WITHOUT_POCKETS + 5];
            // If the constant were 20, this would make 25 views named "Slot 1" to "Slot 25", and
            // the last five are the pocket's.
            for (int i = 0; i < slots.Length; i++) slots[i] = SloteView("Slot " + (i + 1), slotsObject.transform);
            // The inventory display gets this hint's GameObject below, not the Text.
            Text throwOut = SceneKit.NewText("Throw out", page, "|X| - throw out");

            // This is the parent of the right-hand halves, with the equipment half as its child.
            // It goes to the inventory display as ParentToRightHalfs.
            GameObject halves = SceneKit.NewUi("Right halves", page);
            GameObject equipmentObject = SceneKit.NewUi("Equipment", halves.transform);
            ctx.EquipmentHalf = equipmentObject.AddComponent<PlayerEquipmentHalf>();
            Transform e = equipmentObject.transform;
            // UseSlotes takes an array, and this one holds a single slot.
            SceneKit.Set(ctx.EquipmentHalf, "UseSlotes", new[] { SloteView("Use slot", e) });
            SceneKit.Set(ctx.EquipmentHalf, "HeadWearSlote", SloteView("Head slot", e));
            SceneKit.Set(ctx.EquipmentHalf, "BodyWearSlote", SloteView("Body slot", e));
            SceneKit.Set(ctx.EquipmentHalf, "LegsWearSlote", SloteView("Legs slot", e));
            SceneKit.Set(ctx.EquipmentHalf, "BootsWearSlote", SloteView("Boots slot", e));
            SceneKit.Set(ctx.EquipmentHalf, "PocketSlote", SloteView("Pocket slot", e));
            SceneKit.Set(ctx.EquipmentHalf, "GadgetSlote", SloteView("Gadget slot", e));
            SceneKit.Set(ctx.EquipmentHalf, "AmmunitionSlote", SloteView("Ammunition slot", e));
            (Text physics, Animator physicsAnimator) = ArmorText("Armor", e);
            (Text chemical, Animator chemicalAnimator) = ArmorText("Chemical armor", e);
            (Text radiation, Animator radiationAnimator) = ArmorText("Radiation armor", e);
            // Each armor kind gets its text and the Animator that sits on that same text object.
            SceneKit.Set(ctx.EquipmentHalf, "PhysicsArmorT", physics);
            SceneKit.Set(ctx.EquipmentHalf, "ChemicalArmorT", chemical);
            SceneKit.Set(ctx.EquipmentHalf, "RadiationArmorT", radiation);
            SceneKit.Set(ctx.EquipmentHalf, "PhysicsArmorAnimator", physicsAnimator);
            SceneKit.Set(ctx.EquipmentHalf, "ChemicalArmorAnimator", chemicalAnimator);
            SceneKit.Set(ctx.EquipmentHalf, "RadiationArmorAnimator", radiationAnimator);
            SceneKit.Set(ctx.EquipmentHalf, "playerinventory", ctx.Inventory);
            SceneKit.Set(ctx.EquipmentHalf, "systemsenvironment", ctx.Systems);
            SceneKit.Set(ctx.EquipmentHalf, "colorPallete", Assets.Colors);
            // shown while the player's own inventory is open
            equipmentObject.SetActive(false);

            // on the canvas: Tab opens and closes the inventory on any page
            ctx.InventoryDisplay = ctx.Canvas.AddComponent<PlayerInventoryDisplay>();
            // The display gets the main slots built above, the menu, the equipment half, and the
            // throw-out hint and system. The hint and the halves are handed over as GameObjects.
            SceneKit.Set(ctx.InventoryDisplay, "playerInventory", ctx.Inventory);
            SceneKit.Set(ctx.InventoryDisplay, "mainslotes", slots);
            SceneKit.Set(ctx.InventoryDisplay, "menuController", ctx.Menu);
            SceneKit.Set(ctx.InventoryDisplay, "ItemImageSize", 1f);
            SceneKit.Set(ctx.InventoryDisplay, "PlayerInventoryRightHalf", ctx.EquipmentHalf);
            SceneKit.Set(ctx.InventoryDisplay, "throwOutT", throwOut.gameObject);
            SceneKit.Set(ctx.InventoryDisplay, "ParentToRightHalfs", halves);
            SceneKit.Set(ctx.InventoryDisplay, "systemsEnvironment", ctx.Systems);
            SceneKit.Set(ctx.InventoryDisplay, "playerAnimator", ctx.Animator);
            // This is the PCInput made by GameSystemsScene, shared with the craft display.
            SceneKit.Set(ctx.InventoryDisplay, "pcinput", ctx.PCInput);
            SceneKit.Set(ctx.InventoryDisplay, "throwOutSystem", ctx.ThrowOut);
        }

        /// <summary>
        /// Returns the text and its Animator as a pair so the caller can set both fields. The
        /// Animator sits on the text's own object and gets one trigger, "changed".
        /// </summary>
        private static (Text, Animator) ArmorText(string name, Transform parent)
        {
            Text text = SceneKit.NewText(name, parent);
            Animator animator = text.gameObject.AddComponent<Animator>();
            animator.AddTrigger("changed", 0.3f);
            return (text, animator);
        }

        // ------------------------------------------------------------ "Craft"

        private static void BuildCraft(GameContext ctx, Transform page)
        {
            // This is the recipe list's parent, passed below as a RectTransform. The recipe
            // entries come from the "Recipe slot" prefab.
            GameObject recipes = SceneKit.NewUi("Recipes", page);
            GameObject selectedObject = SceneKit.NewUi("Selected recipe", page);
            RecipeSlote selected = RecipeSlote(selectedObject);
            GameObject elementsObject = SceneKit.NewUi("Elements", page);
            var elements = new List<ItemAmountDisplay>();
            // This makes four element displays and two product displays. They are handed over as
            // Lists, not arrays.
            for (int i = 1; i <= 4; i++) elements.Add(ItemAmount("Element " + i, elementsObject.transform));
            GameObject productsObject = SceneKit.NewUi("Products", page);
            var products = new List<ItemAmountDisplay>();
            for (int i = 1; i <= 2; i++) products.Add(ItemAmount("Product " + i, productsObject.transform));
            Button craftButton = SceneKit.NewButton("Craft button", page, "Craft");

            // on the canvas: C opens and closes the craft page
            ctx.CraftDisplay = ctx.Canvas.AddComponent<PlayerCraftDisplay>();
            SceneKit.Set(ctx.CraftDisplay, "playerCraft", ctx.Craft);
            SceneKit.Set(ctx.CraftDisplay, "recipeSlote", Assets.Prefab("Recipe slot"));
            SceneKit.Set(ctx.CraftDisplay, "SelectedSloteDisplayer", selected);
            SceneKit.Set(ctx.CraftDisplay, "menuController", ctx.Menu);
            SceneKit.Set(ctx.CraftDisplay, "PCinput", ctx.PCInput);
            SceneKit.Set(ctx.CraftDisplay, "playerInventory", ctx.Inventory);
            SceneKit.Set(ctx.CraftDisplay, "playerAnimator", ctx.Animator);
            SceneKit.Set(ctx.CraftDisplay, "recipeSlotesParentObject", (RectTransform)recipes.transform);
            SceneKit.Set(ctx.CraftDisplay, "colorPallete", Assets.Colors);
            // The display gets the button's Image, not the Button.
            SceneKit.Set(ctx.CraftDisplay, "CraftButton", craftButton.GetComponent<Image>());
            SceneKit.Set(ctx.CraftDisplay, "ElementImageSize", PlayerCraftDisplay.ELEMENT_IMAGE_SIZE);
            SceneKit.Set(ctx.CraftDisplay, "elementsDisplayers", elements);
            SceneKit.Set(ctx.CraftDisplay, "productsDisplayers", products);
            // The handler is named with nameof, so renaming OnCraft updates this line too.
            SceneKit.OnClick(craftButton, ctx.CraftDisplay, nameof(PlayerCraftDisplay.OnCraft));
        }

        // ------------------------------------------------------------ "Map"

        private static void BuildMap(GameContext ctx, Transform page)
        {
            // This sets the map's start point, plus a separate label that shows the player's
            // sprite.
            GameObject start = SceneKit.NewUi("Map start", page);
            GameObject label = SceneKit.NewUi("Player label", page);
            label.AddComponent<Image>().sprite = Assets.Sprite("player map label");

            // on the canvas: M opens and closes the map
            MapDisplay display = ctx.Canvas.AddComponent<MapDisplay>();
            SceneKit.Set(display, "worldMap", Assets.WorldMap);
            SceneKit.Set(display, "sizeData", Assets.WorldSize);
            SceneKit.Set(display, "sectorController", ctx.SectorController);
            SceneKit.Set(display, "menuController", ctx.Menu);
            SceneKit.Set(display, "tile", Assets.Prefab("Map tile"));
            SceneKit.Set(display, "mapStartPoint", (RectTransform)start.transform);
            // Each tile is 100 by 100.
            SceneKit.Set(display, "tileSize", new Vector2(100, 100));
            // The display gets both the player's transform and the label's RectTransform.
            SceneKit.Set(display, "player", ctx.PlayerTransform);
            SceneKit.Set(display, "playerLabel", (RectTransform)label.transform);
        }

        // ------------------------------------------------------------ "You died"

        private static void BuildDeath(GameContext ctx, Transform page)
        {
            SceneKit.NewText("You died text", page, "You died");
            // The way back: wired to DeathHandler.Respawn.
            Button respawn = SceneKit.NewButton("Respawn", page, "Respawn");
            // The method is named by a string, unlike OnCraft's nameof, so renaming Respawn would
            // not change this line.
            SceneKit.OnClick(respawn, ctx.DeathHandler, "Respawn");
        }

        // ------------------------------------------------------------ widgets

        /// <summary>An item with its amount: an "Icon" image and an "Amount" text.</summary>
        public static ItemAmountDisplay ItemAmount(string name, Transform parent)
        {
            // This widget is shared by the use slot, the bullets, every inventory slot, and the
            // craft elements and products. Each instance gets its own Icon and Amount children.
            GameObject go = SceneKit.NewUi(name, parent);
            ItemAmountDisplay display = go.AddComponent<ItemAmountDisplay>();
            SceneKit.Set(display, "image", SceneKit.NewImage("Icon", go.transform));
            SceneKit.Set(display, "amountT", SceneKit.NewText("Amount", go.transform));
            SceneKit.Set(display, "maxImageSize", 1f);
            return display;
        }

        /// <summary>The view of an inventory slot: a "Border", an "Item" and a "Strength" bar.</summary>
        public static Slote SloteView(string name, Transform parent)
        {
            GameObject go = SceneKit.NewUi(name, parent);
            Slote slote = go.AddComponent<Slote>();
            // The normal sprite is used twice: as NormalBorder and as the Border image's first
            // sprite, so a new slot starts unhighlighted.
            Sprite normal = Assets.Sprite("slot border");
            SceneKit.Set(slote, "NormalBorder", normal);
            SceneKit.Set(slote, "HighlightedBorder", Assets.Sprite("slot border highlighted"));
            SceneKit.Set(slote, "border", SceneKit.NewImage("Border", go.transform, normal));
            SceneKit.Set(slote, "itemAmountDisplay", ItemAmount("Item", go.transform));
            SceneKit.Set(slote, "slider", SceneKit.NewSlider("Strength", go.transform));
            // SloteObject is the slot's own object.
            SceneKit.Set(slote, "SloteObject", go);
            return slote;
        }

        /// <summary>A recipe's result: "Image", "Name" and a "BG" background.</summary>
        public static RecipeSlote RecipeSlote(GameObject go)
        {
            RecipeSlote slote = go.AddComponent<RecipeSlote>();
            // BG is assigned directly as a field, while the other parts go through SceneKit.Set.
            slote.BG = SceneKit.NewImage("BG", go.transform, Assets.Sprite("recipe background"));
            SceneKit.Set(slote, "ResultImage", SceneKit.NewImage("Image", go.transform));
            SceneKit.Set(slote, "ResultNameT", SceneKit.NewText("Name", go.transform));
            return slote;
        }
    }
}
